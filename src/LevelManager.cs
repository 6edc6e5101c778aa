/*
 * Reads the saved levelSelect index and uses it to set GameManager's time limit and hit limit from
 * per-level arrays. This happens in Awake, so GameManager.Start copies the new TotalTime into its
 * timer. GameManager.Awake must run first so that instance is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour
{

    private int levelSelected;
    public int[] hitsInLevel;
    GameManager gameManager;
   
  
    private string SELECT_LEVEL_KEY = "levelSelect";
    void Awake()
	{
		GameManager.instance.maxNumbersOfHitsAllowed = hitsInLevel[PlayerPrefs.GetInt("levelSelect")];
        gameManager = GetComponent<GameManager>();
        Debug.Log(PlayerPrefs.GetInt("levelSelect")+ "selected level in ddddd");
        GameManager.instance.TotalTime = GameManager.instance.levelTime[PlayerPrefs.GetInt("levelSelect")];
        
    }

    private void Start()
    {
       
        LevelSelected();
    }

    public int LevelSelected()
    {
        // The assignment inside the argument writes the limit directly, so in scenes other than
        // "02" it is still set even though maxedAllowedHits ignores it.
        gameManager.maxedAllowedHits(GameManager.instance.maxNumbersOfHitsAllowed = hitsInLevel[PlayerPrefs.GetInt("levelSelect")]);
        return 0;
    }

}

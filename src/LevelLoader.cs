using UnityEngine;
using UnityEngine.UI;

public class LevelLoader : MonoBehaviour
{

    public GameObject[] spawnPoints;
    public GameObject[] cars;

    // Use this for initialization
    void Awake()
    {
        // The saved CarId, 0 by default, must index into cars.
        cars[PlayerPrefs.GetInt("CarId", 0)].SetActive(true);

    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

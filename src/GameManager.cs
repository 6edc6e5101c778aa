/*
 * Runs one timed level: timePass counts down from TotalTime while timeTaken counts up, and the
 * mission ends exactly once, as failed or complete, based on the timer, potted cars and the
 * player's hit count. Start resets the panels, the time scale and the music from the saved volume
 * setting, then requests and shows ads. Update redraws the counters each frame and checks the end
 * rules. onMissionEnd fills the result panel, pays a cash reward, raises the saved unlock level
 * and shows one interstitial. The remaining public methods are UI handlers that switch panels, set
 * Time.timeScale, save settings or load scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so other scripts can read it in their own Awake or Start; if several
    /// GameManagers exist, the last one to wake is kept.
    /// </summary>
    public static GameManager instance;
    /// <summary>
    /// Keeps the 100 cash reward to one payment per scene load, even if onMissionEnd is called
    /// again.
    /// </summary>
    public bool totalCashIncOnce;
    /// <summary>
    /// Keeps the interstitial to one per scene load, whichever result ends the mission.
    /// </summary>
    public bool adOnce;
    public int counter;
    [SerializeField]
    Text carPottedPauseText;
    [SerializeField]
    Text remainingCarsPauseText;
    [SerializeField]
    Text timeTakenPauseText;
    [SerializeField]
    Text hitsPauseText;

    
    public GameObject pausePanel;
    public GameObject completePanel;
    public GameObject failedPanel;
    public GameObject inGamePanel;
    [SerializeField]
    GameObject settingPanel;
    public GameObject missionStatmentPanel;
    public bool isMissionComplete;
    public bool isMissionFailed;
    /// <summary>
    /// Level length in seconds. Start copies it into timePass, so it must be set before Start runs;
    /// LevelManager sets it in Awake.
    /// </summary>
    public float TotalTime;
    public float timePass;
    /// <summary>
    /// Per-level time limits, indexed by the saved levelSelect value.
    /// </summary>
    public int[] levelTime;
    public Text timeText;
    public float minutes;
    public float seconds;
    /// <summary>
    /// Elapsed play time, shown on the pause, complete and failed panels.
    /// </summary>
    public float timeTaken;
    public int totalSnookerCar;
    public int PotSnookerCar;
    public Text PotSnookerCarText;
    /// <summary>
    /// Becomes true when the mission ends, which stops later end checks and Escape pausing.
    /// </summary>
    public bool once;
    public Transform resetLocation;
    public Text noOFHitsText;
    public Text maxNoOfHitsAllowedText;

    /// <summary>
    /// Zero or below means no hit limit: the hit text is hidden and hits is never refreshed.
    /// </summary>
    public int maxNumbersOfHitsAllowed;

   //Failed mission UI TEXTS//
    public Text carPottedFailtext;
    public Text carRemainingFailtext;
    public Text timetakenFailtext;
    public Text totalHitFailtext;

    //Complete mission UI TEXTS//
    public Text carPottedComText;
    public Text carRemainingComText;
    public Text timetakenComText;
    public Text totalHitComText;
    /// <summary>
    /// Hit count cached by DisplayHitCountes and compared with the limit in Update.
    /// </summary>
    private int hits;
    private Scene currentScene;

	// Use this for initialization.
    void Awake()
    {
        // Awake runs before any Start, so instance is ready for every scene script's Start.
        instance = this;
    }
       
    void Start () {
       
        currentScene = SceneManager.GetActiveScene();
        // Time.timeScale is global and survives scene loads, so a pause left from the previous
        // scene is cleared here.
        Time.timeScale = 1;
        counter = 0;
        // resume also hides the mission statement panel, which the SetActive calls below do not
        // touch.
        resume();
        pausePanel.SetActive(false);
        completePanel.SetActive(false);
        failedPanel.SetActive(false);
        inGamePanel.SetActive(true);
        settingPanel.SetActive(false);
        timePass = TotalTime;
        once = false;

       // A saved value of 2 mutes and stops the object tagged Sound, and 1 plays it at full
       // volume. Any other value, including an unset key that reads as 0, leaves the source as it
       // is.
       if(PlayerPrefs.GetInt("volume") ==2)
        {
            GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>().volume = 0;
            GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>().Stop();
        }
         else if (PlayerPrefs.GetInt("volume") == 1)
        {
            GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>().volume = 1;
            GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>().Play();
        }

        // A Unity object tests false when it is null or destroyed, so ads are skipped when no
        // AdsManager is present.
        if (AdsManager.instance) {

			AdsManager.instance.RequestInterstitial ();
			AdsManager.instance.RequestBanner ();
			AdsManager.instance.ShowBanner ();
		}
	}
    public GameObject stopSoundBTN,playSoundBTN;

    
	// Update is called once per frame
	void Update () {
        // Shows potted against total cars, for example "3 / 8".
        PotSnookerCarText.text = "" + PotSnookerCar + " / " + totalSnookerCar;
        //Game Controls//
        timePass -= Time.deltaTime;
        timeTaken += Time.deltaTime;
        // For timePass 75.4 this gives minutes 1 and seconds 15, and 119.6 shows "00 :2 : 0".
        minutes = Mathf.Floor(Mathf.Round(timePass)/60);
        seconds = Mathf.Round(timePass) % 60;
        // Fields are not zero-padded: 65 seconds left shows "00 :1 : 5".
        timeText.text = "00 :" + Mathf.RoundToInt(minutes) + " : " + Mathf.RoundToInt(seconds);

       
        //After the miss is failed or complete//
        if (once == false)
        {
            // && binds tighter than ||, so running out of time fails the mission in every scene,
            // while a hit limit above 0 only counts in scene "02". hits is the count read by
            // DisplayHitCountes in the previous frame.
            if (timePass<=0 || maxNumbersOfHitsAllowed > 0 && hits >= maxNumbersOfHitsAllowed && currentScene.name=="02" )
            {
                // A mission already marked complete cannot be failed afterwards.
                if (isMissionComplete == false)
                {
                    isMissionFailed = true;
                    onMissionEnd();
                    once = true;
                }
            }
        }
        // This runs after the fail check in the same frame. If time runs out on the frame the last
        // car is potted, once is already true, so the mission counts as failed.
        if (once == false && PotSnookerCar >= totalSnookerCar && isMissionFailed == false)
        {

            isMissionComplete = true;

            onMissionEnd();
            once = true;
        }

        // While paused timeScale is 0, so Time.deltaTime is 0 and both timers stand still even
        // though Update keeps running. Once the mission has ended, Escape no longer pauses.
        if (once == false && Input.GetKeyDown(KeyCode.Escape))
        {
            pause();
        }
        // Called last, so the hits value read here is only checked against the limit on the next
        // frame.
        DisplayHitCountes();

    }

    public void onMissionEnd()
    {
        Debug.Log("Mission End");
        if (isMissionComplete)
        {
            // Same rounding as the live timer, applied to timeTaken: 130.7 rounds to 131, which
            // shows "00 :2 : 11".
            float minutes = Mathf.Floor(Mathf.Round(timeTaken) / 60);
            float seconds = Mathf.Round(timeTaken) % 60;
            carPottedComText.text = PotSnookerCar.ToString();
            carRemainingComText.text = (totalSnookerCar - PotSnookerCar).ToString();
            // The hit total comes from the RCCCarControllerV2 on the object tagged Player.
            totalHitComText.text = GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>().GetNoOFHits().ToString();
            timetakenComText.text = "00 :" + Mathf.RoundToInt(minutes) + " : " + Mathf.RoundToInt(seconds);
            inGamePanel.SetActive(false);
            completePanel.SetActive(true);
            if(totalCashIncOnce == false)
            {
                // Adds 100 to the saved cash total, starting from 0 if the key is unset.
                int totalC = PlayerPrefs.GetInt("TotalCash");
                totalC += 100;
                PlayerPrefs.SetInt("TotalCash", totalC);
                totalCashIncOnce = true;
            }
            // Level index n from 0 to 9 stores n + 1 as the unlocked level. Scene "02" writes
            // levelunLock and scene "01" writes levelunLockfreeMODE. The stored value is only
            // replaced by a higher one, and an index above 9 writes nothing.
            int levelNumber = PlayerPrefs.GetInt("levelSelect");
            if (currentScene.name == "02" && PlayerPrefs.GetInt("levelunLock") <= levelNumber)
            {
                if (levelNumber == 0)
                {
                    PlayerPrefs.SetInt("levelunLock", 1);
                }
               
                if (levelNumber == 1)
                {
                    PlayerPrefs.SetInt("levelunLock", 2);
                }
               
                if (levelNumber == 2)
                {
                    PlayerPrefs.SetInt("levelunLock", 3);
                }
             
                if (levelNumber == 3)
                {
                    PlayerPrefs.SetInt("levelunLock", 4);
                }
               
                if (levelNumber == 4)
                {
                    PlayerPrefs.SetInt("levelunLock", 5);
                }
             
                if (levelNumber == 5)
                {
                    PlayerPrefs.SetInt("levelunLock", 6);
                }
            
                if (levelNumber == 6)
                {
                    PlayerPrefs.SetInt("levelunLock", 7);
                }
             
                if (levelNumber == 7)
                {
                    PlayerPrefs.SetInt("levelunLock", 8);
                }
               
                if (levelNumber == 8)
                {
                    PlayerPrefs.SetInt("levelunLock", 9);
                }
                
                if (levelNumber == 9)
                {
                    PlayerPrefs.SetInt("levelunLock", 10);
                }
            }
            if (currentScene.name == "01" && PlayerPrefs.GetInt("levelunLockfreeMODE") <= levelNumber)
            {
                if (levelNumber == 0)
                {
                    PlayerPrefs.SetInt("levelunLockfreeMODE", 1);
                }
              
                if (levelNumber == 1)
                {
                    PlayerPrefs.SetInt("levelunLockfreeMODE", 2);
                }
                
                if (levelNumber == 2)
                {
                    PlayerPrefs.SetInt("levelunLockfreeMODE", 3);
                }
             
                if (levelNumber == 3)
                {
                    PlayerPrefs.SetInt("levelunLockfreeMODE", 4);
                }
              
                if (levelNumber == 4)
                {
                    PlayerPrefs.SetInt("levelunLockfreeMODE", 5);
                }
               
                if (levelNumber == 5)
                {
                    PlayerPrefs.SetInt("levelunLockfreeMODE", 6);
                }
                if (levelNumber == 6)
                {
                    PlayerPrefs.SetInt("levelunLockfreeMODE", 7);
                }
               
                if (levelNumber == 7)
                {
                    PlayerPrefs.SetInt("levelunLockfreeMODE", 8);
                }
               
                if (levelNumber == 8)
                {
                    PlayerPrefs.SetInt("levelunLockfreeMODE", 9);
                }
                         
                if (levelNumber == 9)
                {
                    PlayerPrefs.SetInt("levelunLockfreeMODE", 10);
                }
            }
        }
        // Checked separately from the complete case, so the failed panel and its text are filled
        // only when isMissionFailed is set.
        if (isMissionFailed)
        {
            inGamePanel.SetActive(false);
            failedPanel.SetActive(true);
            float minutes = Mathf.Floor(Mathf.Round(timeTaken) / 60);
            float seconds = Mathf.Round(timeTaken) % 60;
            carPottedFailtext.text = PotSnookerCar.ToString();
            carRemainingFailtext.text = (totalSnookerCar - PotSnookerCar).ToString();
            totalHitFailtext.text = GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>().GetNoOFHits().ToString ();
            timetakenFailtext.text = "00 :" + Mathf.RoundToInt(minutes) + " : " + Mathf.RoundToInt(seconds);
        }
        // Runs for both results, after the result panel is shown.
        if (adOnce == false)
        {
            if (AdsManager.instance)
            {
                AdsManager.instance.ShowInterstitial();
            }
            adOnce = true;
        }
    }
    public void rampCarPromo()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.promogame&referrer=utm_source%3DBS");
    }
    public void rateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.poolgame");
    }
    public void loadNextLevel()
    {
		// Saves the next level index before reloading. LevelManager then reads the new index when
		// the scene starts. In scenes other than "01" and "02" the index still goes up, but no
		// scene is loaded.
		PlayerPrefs.SetInt ("levelSelect", (PlayerPrefs.GetInt ("levelSelect") + 1));
        if (currentScene.name == "02")
        {
            SceneManager.LoadScene("02");
        }
        else if(currentScene.name == "01")
        {
            Debug.Log("current scene" + PlayerPrefs.GetInt("levelSelect") + 1);
            SceneManager.LoadScene("01");
        }
       
    }
    public void pause()
    {
        // With timeScale at 0, both timers stop, and anything driven by scaled time stops too.
        Time.timeScale = 0;
        inGamePanel.SetActive(false);
        pausePanel.SetActive(true);
        // Plays an ad through VungleAdsManager if one is present in the scene.
        if(VungleAdsManager.instance)
        {
            VungleAdsManager.instance.onPlayAd();
        }
        // The pause panel shows the same rounded time format as the result panels.
        float minutes = Mathf.Floor(Mathf.Round(timeTaken) / 60);
        float seconds = Mathf.Round(timeTaken) % 60;
        carPottedPauseText.text = PotSnookerCar.ToString();
        remainingCarsPauseText.text = (totalSnookerCar - PotSnookerCar).ToString();
        hitsPauseText.text= GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>().GetNoOFHits().ToString ();
        timeTakenPauseText.text = "00 :" + Mathf.RoundToInt(minutes) + " : " + Mathf.RoundToInt(seconds);
    }
    public void missionStementsP()
    {
        // Resumes time and hides the in-game panel without showing another one; resume shows the
        // in-game panel again.
        Time.timeScale = 1;
        inGamePanel.SetActive(false);

    }
    public void resume()
    {
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        inGamePanel.SetActive(true);
        missionStatmentPanel.SetActive(false);
    }
    public void retry()
    {
        Time.timeScale = 1;
        // Reloading the active scene runs Start again, which resets the timers, the panels and the
        // once and cash flags.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);

    }
    public void MainMenu()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }
    public void resetCar()
    {
       // Moves the player car to resetLocation through resetTest, then sets its speed to 0.
       GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>().resetTest (resetLocation);
      GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>().speed = 0;
    }



    private void DisplayHitCountes()
    {
        // Without a hit limit, the text is hidden and hits keeps its last value, so the hit fail
        // rule cannot fire.
        if (maxNumbersOfHitsAllowed <= 0)
        {
            noOFHitsText.enabled = false;
        }
        else
        {
            hits = GameObject.FindGameObjectWithTag("Player").GetComponent<RCCCarControllerV2>().GetNoOFHits();
            noOFHitsText.text = "Hits   " + hits + " / " + maxNumbersOfHitsAllowed;
        }
    }
    /// <summary>
    /// Stores the hit limit, but only in scene "02"; in other scenes the value passed in is
    /// ignored.
    /// </summary>
    public void maxedAllowedHits(int maxhits)
    {
        if ( currentScene.name=="02")
        {   
            maxNumbersOfHitsAllowed = maxhits;  
        }
    }
    public void soundSetting()
    {
        // Saves 1, the value Start reads back to play the music on the next load.
        PlayerPrefs.SetInt("volume", 1);
        GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>().volume = 1;
        GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>().Play();
        stopSoundBTN.SetActive(true);
        playSoundBTN.SetActive(false);
    }
    public void soundStop()
    {
        // Saves 2, the value Start reads back to keep the music muted.
        PlayerPrefs.SetInt("volume", 2);
        GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>().volume = 0;
        GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>().Stop();
        stopSoundBTN.SetActive(false);
        playSoundBTN.SetActive(true);

    }
    /// <summary>
    /// Only swaps panels; timeScale stays at whatever pause set it to.
    /// </summary>
    public void settingPanelCALL()
    {
        pausePanel.SetActive(false);
        settingPanel.SetActive(true);
    }
    public void backToPause()
    {
        pausePanel.SetActive(true);
        settingPanel.SetActive(false);
    }
}

/*
 * Tests level play by starting a scene at a chosen level through Program.Begin and then feeding it
 * the same text commands a player would send through Program.Run. Everything the game prints to
 * the console goes into one StringWriter, so ad calls, opened links and the panel listing from
 * Program.Show can all be checked as text. Play returns whichever GameManager.instance exists
 * after the last command, and it can be called again in the same test to start a fresh level.
 * Screen empties the captured text before showing, so any Printed count a test needs must be taken
 * before it calls Screen.
 */
using System;
using System.IO;
using System.Linq;
using System.Numerics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test builds its scene with the start's own builder and drives it with the start's commands.
/// xunit runs the tests of one class one after another, and each starts from a clean state.
/// </summary>
public class LevelTests
{
    /// <summary>
    /// Holds every console line since the last Screen call; Printed searches all of it, so counts
    /// add up across several Play calls in one test.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public LevelTests()
    {
        // Clears saved cash, unlocks, level choice and volume, so values such as TotalCash 100 are
        // measured from nothing.
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
    }

    /// <summary>
    /// Commands run in the given order, and the instance is read only at the end, so a command that
    /// loads another scene yields that scene's manager.
    /// </summary>
    static GameManager Play(string scene, int level, params string[] commands)
    {
        Program.Begin(scene, level, 1);
        foreach (string command in commands)
        {
            Program.Run(command);
        }
        return GameManager.instance;
    }

    string Screen()
    {
        // Clearing first leaves only the Show listing in the returned text, and it also drops the
        // earlier lines that Printed would count.
        output.GetStringBuilder().Clear();
        Program.Show();
        return output.ToString();
    }

    int Printed(string line)
    {
        // A line counts only when it equals the given text exactly after splitting on '\n'.
        return output.ToString().Split('\n').Count(printed => printed == line);
    }

    static AudioSource Music()
    {
        return GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>();
    }

    [Fact]
    public void StartTakesTheLevelsTimeAndLimitTheCarThePanelsAndTheAds()
    {
        GameManager game = Play("02", 2);

        Assert.Equal(game.levelTime[2], game.timePass);
        Assert.Equal(game.GetComponent<LevelManager>().hitsInLevel[2], game.maxNumbersOfHitsAllowed);
        Assert.Equal("Car1", GameObject.FindGameObjectWithTag("Player").name);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Printed("AdsManager: RequestInterstitial"), Printed("AdsManager: RequestBanner"), Printed("AdsManager: ShowBanner") });
        Assert.Contains("shown: inGamePanel stopSoundBTN\n", Screen());
    }

    [Fact]
    public void PlayCountsTheTimeDownAndShowsPottedAndHits()
    {
        // The frames add up to 1.5 + 0.5 = 2 seconds, so a 60 second level shows 58 left and the
        // hit counter reads 1 against a limit of 10.
        GameManager game = Play("02", 0, "frame 1.5", "pot", "hit", "frame 0.5");

        Assert.Equal("00 :0 : 58", game.timeText.text);
        Assert.Equal(2, game.timeTaken);
        Assert.Equal("1 / 3", game.PotSnookerCarText.text);
        Assert.Equal("Hits   1 / 10", game.noOFHitsText.text);
    }

    [Fact]
    public void TimeRunningOutFailsWithTheStatsAndOneInterstitial()
    {
        // The 61 second frame runs past the 60 second limit, and the time taken shows as 1 minute
        // 1 second, with 1 of 3 cars potted and 2 left.
        GameManager game = Play("01", 0, "pot", "hit", "frame 61");

        Assert.True(game.failedPanel.activeSelf);
        Assert.False(game.inGamePanel.activeSelf);
        Assert.Equal(new[] { "1", "2", "1", "00 :1 : 1" }, new[] { game.carPottedFailtext.text, game.carRemainingFailtext.text, game.totalHitFailtext.text, game.timetakenFailtext.text });
        Assert.Equal(1, Printed("AdsManager: ShowInterstitial"));
    }

    [Fact]
    public void PottingEveryCarWinsPaysAndUnlocksTheNextLevel()
    {
        // The frames give 10 + 1 = 11 seconds; finishing level 3 in scene 02 writes 4 to
        // levelunLock and leaves the free mode key untouched.
        GameManager game = Play("02", 3, "frame 10", "hit", "pot", "pot", "pot", "frame 1");

        Assert.True(game.completePanel.activeSelf);
        Assert.Equal(new[] { "3", "0", "1", "00 :0 : 11" }, new[] { game.carPottedComText.text, game.carRemainingComText.text, game.totalHitComText.text, game.timetakenComText.text });
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCash"));
        Assert.Equal(4, PlayerPrefs.GetInt("levelunLock"));
        Assert.Equal(0, PlayerPrefs.GetInt("levelunLockfreeMODE"));
        Assert.Equal(1, Printed("AdsManager: ShowInterstitial"));

        // Winning the lower level 1 afterwards leaves the unlock at 4 rather than lowering it to
        // 2.
        Play("02", 1, "pot", "pot", "pot", "frame 1");
        Assert.Equal(4, PlayerPrefs.GetInt("levelunLock"));
    }

    [Fact]
    public void EscapePausesWithTheStatsAndStopsBothTimersUntilResume()
    {
        GameManager game = Play("02", 0, "frame 5", "pot", "hit", "escape", "escape");

        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, Printed("VungleAdsManager: onPlayAd"));
        string screen = Screen();
        Assert.Contains("shown: pausePanel stopSoundBTN\n", screen);
        Assert.Contains("  carPottedPauseText: 1\n  remainingCarsPauseText: 2\n  timeTakenPauseText: 00 :0 : 10\n  hitsPauseText: 1\n", screen);

        // With the time scale at 0, a 30 second frame changes neither timer, so both keep their
        // values from before the pause.
        Program.Run("frame 30");
        Assert.Equal(50, game.timePass);
        Assert.Equal(10, game.timeTaken);

        Program.Run("resume");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("shown: inGamePanel stopSoundBTN\n", Screen());

        // Escape after the level is won neither pauses the game nor replaces the complete panel.
        Play("02", 0, "pot", "pot", "pot", "frame 1", "escape");
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("shown: completePanel stopSoundBTN\n", Screen());
    }

    [Fact]
    public void SettingsSaveTheSoundForTheNextLevel()
    {
        // soundStop stores 2 under volume and stops the music; the next level reads that value and
        // stays silent until soundSetting stores 1 again.
        Play("01", 0, "pause", "settingPanelCALL", "soundStop");

        Assert.Contains("shown: settingPanel playSoundBTN\n", Screen());
        Assert.Equal(2, PlayerPrefs.GetInt("volume"));
        Assert.False(Music().isPlaying);

        Program.Run("backToPause");
        Program.Run("loadNextLevel");
        Assert.False(Music().isPlaying);

        Program.Run("soundSetting");
        Assert.Equal(1, PlayerPrefs.GetInt("volume"));
        Assert.True(Music().isPlaying);
        Assert.Contains(" stopSoundBTN\n", Screen());
    }

    [Fact]
    public void NextLevelRetryAndMainMenuLoadTheirScenes()
    {
        GameManager first = Play("02", 4);

        // From level 4 the next level is 5, and the new manager takes level 5's time and hit
        // limit.
        Program.Run("loadNextLevel");
        GameManager next = GameManager.instance;
        Assert.NotSame(first, next);
        Assert.Equal("02", SceneManager.GetActiveScene().name);
        Assert.Equal(5, PlayerPrefs.GetInt("levelSelect"));
        Assert.Equal(next.levelTime[5], next.timePass);
        Assert.Equal(next.GetComponent<LevelManager>().hitsInLevel[5], next.maxNumbersOfHitsAllowed);

        Program.Run("pause");
        Program.Run("retry");
        Assert.NotSame(next, GameManager.instance);
        Assert.Equal(1, Time.timeScale);

        Program.Run("pause");
        Program.Run("MainMenu");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);

        // From scene 01 the next level loads scene 01 again.
        Play("01", 0, "loadNextLevel");
        Assert.Equal("01", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ResetCarPutsItAtTheResetLocationStopped()
    {
        GameManager game = Play("01", 0);
        GameObject car = GameObject.FindGameObjectWithTag("Player");
        // The car is moved and given speed first, so the reset has something to undo.
        car.transform.position = new Vector3(3, 0, 4);
        car.GetComponent<RCCCarControllerV2>().speed = 12;

        Program.Run("resetCar");

        Assert.Equal(game.resetLocation.position, car.transform.position);
        Assert.Equal(0, car.GetComponent<RCCCarControllerV2>().speed);
    }

    [Fact]
    public void LinksOpenTheirStorePages()
    {
        Play("01", 0, "rateUs", "rampCarPromo");

        Assert.Equal(1, Printed("OpenURL https://play.google.com/store/apps/details?id=com.example.poolgame"));
        Assert.Equal(1, Printed("OpenURL https://play.google.com/store/apps/details?id=com.example.promogame&referrer=utm_source%3DBS"));
    }

    [Fact]
    public void MissionStatementRunsTimeAndHidesTheInGamePanel()
    {
        GameManager game = Play("01", 0, "pause", "missionStementsP");

        Assert.Equal(1, Time.timeScale);
        Assert.False(game.inGamePanel.activeSelf);
    }

    [Fact]
    public void HitLimitFailsOnlyInScene02AndZeroHidesTheCounter()
    {
        // One hit fails level 9 of scene 02, but only once frames have run after it.
        GameManager limited = Play("02", 9, "hit", "frame 1", "frame 1");
        Assert.True(limited.isMissionFailed);
        Assert.Equal("1", limited.totalHitFailtext.text);

        GameManager unlimited = Play("02", 0);
        // A limit of 0 turns the hit check off.
        unlimited.maxNumbersOfHitsAllowed = 0;
        Program.Run("frame 1");
        Assert.False(unlimited.isMissionFailed);

        // Scene 01 hides the hit counter and ignores the limit even when it is set to 1 and
        // reached.
        GameManager free = Play("01", 0, "frame 1");
        Assert.False(free.noOFHitsText.enabled);
        free.maxNumbersOfHitsAllowed = 1;
        Program.Run("hit");
        Program.Run("frame 1");
        Program.Run("frame 1");
        Assert.False(free.isMissionFailed);
    }

    [Fact]
    public void TimeRunningOutOnTheFrameOfTheLastPotLoses()
    {
        // The last pot and the end of the 60 seconds come on the same frame, and the level counts
        // as lost with no cash paid.
        GameManager game = Play("01", 0, "pot", "pot", "pot", "frame 60");

        Assert.True(game.isMissionFailed);
        Assert.False(game.completePanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("TotalCash"));
    }

    [Fact]
    public void RewardAndInterstitialComeOnceHoweverManyFramesFollow()
    {
        // Frames after the win do not pay the 100 a second time.
        Play("01", 0, "pot", "pot", "pot", "frame 1", "frame 1", "frame 1");
        Assert.Equal(100, PlayerPrefs.GetInt("TotalCash"));

        Play("01", 0, "frame 60", "frame 1", "frame 1");
        // The count includes the interstitial from the earlier win, since the captured output is
        // not cleared between the two Play calls.
        Assert.Equal(2, Printed("AdsManager: ShowInterstitial"));
    }

    [Fact]
    public void UnlockKeyFollowsTheScene()
    {
        // A scene 01 win writes the next level, 10, under levelunLockfreeMODE instead of
        // levelunLock.
        Play("01", 9, "pot", "pot", "pot", "frame 1");

        Assert.Equal(10, PlayerPrefs.GetInt("levelunLockfreeMODE"));
        Assert.Equal(0, PlayerPrefs.GetInt("levelunLock"));
    }

    [Theory]
    [InlineData(1, true, 1f)]
    [InlineData(2, false, 0f)]
    [InlineData(0, true, 0.5f)]
    public void SavedVolumeAtTheStartOfALevel(int saved, bool playing, float volume)
    {
        // A saved value of 0 writes nothing, so the level starts from no stored volume and plays
        // at 0.5; 1 plays at full volume and 2 stays silent at 0.
        if (saved != 0)
        {
            PlayerPrefs.SetInt("volume", saved);
        }

        Play("02", 0);

        Assert.Equal(playing, Music().isPlaying);
        Assert.Equal(volume, Music().volume);
    }
}

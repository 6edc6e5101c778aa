// The engine's part for the level scenes "01" and "02": builds the scene as the editor holds it,
// runs Awake, Start and Update, and passes on keys, collisions and button clicks typed one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    static bool escapeHeld;

    public static void Main(string[] args)
    {
        Begin(args[0], int.Parse(args[1]), int.Parse(args[2]));
        Show();
        string line;
        while (SceneManager.GetActiveScene().name != "MainMenu" && (line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
            Show();
        }
    }

    /// <summary>Saves the level and the car as the main menu does, then loads the scene.</summary>
    public static void Begin(string scene, int level, int car)
    {
        PlayerPrefs.SetInt("levelSelect", level);
        PlayerPrefs.SetInt("CarId", car);
        escapeHeld = false;
        SceneManager.sceneLoader = Build;
        SceneManager.LoadScene(scene);
    }

    /// <summary>A frame, a key, a collision, or a click on the button of a GameManager method.</summary>
    public static void Run(string command)
    {
        escapeHeld = escapeHeld && command == "escape";
        string[] words = command.Split(' ');
        float seconds;
        MethodInfo click;
        if (words.Length == 2 && words[0] == "frame" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
        {
            Time.unscaledDeltaTime = seconds;
            Send("Update");
        }
        else if (command == "escape")
        {
            // Escape stays held while escape follows escape, so only the first of them presses it.
            if (!escapeHeld)
            {
                Input.keysDown.Add(KeyCode.Escape);
            }
            escapeHeld = true;
            Send("Update");
            Input.keysDown.Clear();
        }
        else if (command == "pot")
        {
            GameManager.instance.PotSnookerCar++;
        }
        else if (command == "hit")
        {
            GameObject.FindGameObjectWithTag("Player").SendMessage("OnCollisionEnter");
        }
        else if ((click = typeof(GameManager).GetMethod(command, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null)) != null)
        {
            click.Invoke(GameManager.instance, null);
        }
        else
        {
            Console.WriteLine("unknown command: " + command);
        }
    }

    /// <summary>Prints what the screen shows.</summary>
    public static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        if (SceneManager.GetActiveScene().name == "MainMenu")
        {
            return;
        }
        GameManager game = GameManager.instance;
        Console.WriteLine("shown: " + string.Join(" ", Parts(typeof(GameObject)).Where(part => ((GameObject)part.GetValue(game)).activeSelf).Select(part => part.Name)));
        foreach (FieldInfo part in Parts(typeof(Text)))
        {
            Text shown = (Text)part.GetValue(game);
            if (shown.enabled && shown.text != "")
            {
                Console.WriteLine("  " + part.Name + ": " + shown.text);
            }
        }
        AudioSource music = GameObject.FindGameObjectWithTag("Sound").GetComponent<AudioSource>();
        GameObject car = GameObject.FindGameObjectWithTag("Player");
        Console.WriteLine("music " + (music.isPlaying ? "playing" : "stopped") + " at volume " + music.volume);
        Console.WriteLine(car.name + " at " + car.transform.position + ", speed " + car.GetComponent<RCCCarControllerV2>().speed);
        Console.WriteLine("saved: " + string.Join(", ", new[] { "TotalCash", "levelunLock", "levelunLockfreeMODE", "volume", "levelSelect" }.Select(key => key + " " + PlayerPrefs.GetInt(key))));
    }

    /// <summary>The old scene's objects are dropped and the new one is built from the saved levelSelect and CarId.</summary>
    static void Build(string scene)
    {
        GameObject.all.Clear();
        if (scene == "MainMenu")
        {
            return;
        }
        GameObject manager = new GameObject("GameManager");
        GameManager game = manager.AddComponent<GameManager>();
        foreach (FieldInfo part in Parts(typeof(Text)))
        {
            part.SetValue(game, new GameObject(part.Name).AddComponent<Text>());
        }
        foreach (FieldInfo part in Parts(typeof(GameObject)))
        {
            part.SetValue(game, new GameObject(part.Name));
        }
        game.playSoundBTN.SetActive(false);
        game.levelTime = new[] { 60, 75, 90, 105, 120, 135, 150, 165, 180, 195 };
        game.totalSnookerCar = 3;
        game.resetLocation = new GameObject("ResetLocation").transform;
        game.resetLocation.position = new System.Numerics.Vector3(0, 0, -20);
        manager.AddComponent<LevelManager>().hitsInLevel = scene == "02" ? new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2, 1 } : new int[10];
        LevelLoader loader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
        loader.cars = new GameObject[3];
        for (int i = 0; i < loader.cars.Length; i++)
        {
            loader.cars[i] = new GameObject("Car" + i, "Player");
            loader.cars[i].AddComponent<RCCCarControllerV2>();
            loader.cars[i].SetActive(false);
        }
        AudioSource music = new GameObject("Music", "Sound").AddComponent<AudioSource>();
        music.volume = 0.5f;
        music.Play();
        new GameObject("AdsManager").AddComponent<AdsManager>();
        new GameObject("VungleAdsManager").AddComponent<VungleAdsManager>();
        Send("Awake");
        Send("Start");
    }

    /// <summary>GameManager's panels, buttons or Texts, its private [SerializeField] ones too.</summary>
    static FieldInfo[] Parts(Type type)
    {
        return typeof(GameManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(part => part.FieldType == type).ToArray();
    }

    /// <summary>Delivers a message to every active object, as the engine does.</summary>
    static void Send(string message)
    {
        foreach (GameObject found in GameObject.all.ToArray().Where(found => found.activeSelf))
        {
            found.SendMessage(message);
        }
    }
}

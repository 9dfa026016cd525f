/*
 * Runs the game with no device: Main takes an optional mode and boots once. It then reads lines
 * from standard input, performs each as one command and prints a one-line summary of the screen.
 * Boot keeps an ad object alive across scenes, sets the tilt to level, gives Build to Engine as
 * the scene builder and loads GameScene. A command is a button name, F for a trigger press, tilt
 * with two numbers, or wait with seconds, and each advances frames of one sixtieth of a second.
 * Build wires up the player, gun, UI, sounds and enemy prefabs that GamePlay and EnemyGenerator
 * are given.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part: builds the game scene, runs frames and turns typed lines into the player's input.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every command steps time by this amount, and wait divides its seconds by it, so 0.5 s is 30
    /// frames.
    /// </summary>
    const float FrameLength = 1f / 60;

    /// <summary>
    /// The public methods that the scene's UI buttons call.
    /// </summary>
    static readonly string[] Buttons =
    {
        "FireAction", "Reloaded", "PauseGame", "ResumeGame", "RestartGame", "GoToHome", "watchVideoAd", "CancelVideo",
        "add_x_offset", "add_y_offset", "add_z_offset", "minus_x_offset", "minus_y_offset", "minus_z_offset"
    };

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            // Set before Boot loads the scene; without an argument GamePlay.mode keeps whatever
            // value it already holds.
            GamePlay.mode = args[0];
        }
        Boot();
        string line;
        // The loop ends at end of input. A blank line trims to empty, matches no command and is
        // reported.
        while ((line = Console.ReadLine()) != null)
        {
            Run(line.Trim());
            // The screen is printed after every line, whether or not it was a command.
            Console.WriteLine(Screen());
        }
    }

    /// <summary>
    /// Before the first scene: the ad service, kept across scenes, and the device held level.
    /// </summary>
    public static void Boot()
    {
        GameObject ads = new GameObject("Ads");
        ads.AddComponent<Ads_Script>();
        // Kept across loads, so Ads_Script.current, set in its Awake, still points at a live
        // object after a restart or a return home.
        Object.DontDestroyOnLoad(ads);
        // A y of -0.5 is the level pose; the tests restore this value to aim straight ahead.
        Input.acceleration = new Vector3(0, -0.5f, 0);
        // Build is registered before the first load, so Engine can build GameScene now and on
        // every later reload by name.
        Engine.Builder = Build;
        Engine.Load("GameScene");
    }

    /// <summary>
    /// Handles one command. Every accepted form advances at least one frame, except a wait whose
    /// time rounds to zero frames.
    /// </summary>
    static void Run(string line)
    {
        // Words are used only by tilt and wait; buttons and F are matched on the whole trimmed
        // line, so they are case-sensitive and take no arguments.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float x, y;
        if (Buttons.Contains(line))
        {
            // A button is handled within the frame, after new scripts have started.
            Engine.Frame(FrameLength, () =>
            {
                // Searches the scripts for one with a public method of that name and takes the
                // first. If none has it, the default tuple's method is null and the call is
                // skipped. Invoke passes no arguments.
                var button = Object.FindObjectsOfType<MonoBehaviour>().Select(s => (script: s, method: s.GetType().GetMethod(line))).FirstOrDefault(b => b.method != null);
                button.method?.Invoke(button.script, null);
            });
        }
        else if (line == "F")
        {
            // F is held for exactly one frame, so one line gives one trigger press.
            Input.held.Add(KeyCode.F);
            Engine.Frame(FrameLength);
            Input.held.Remove(KeyCode.F);
        }
        else if (words.Length == 3 && words[0] == "tilt" && Number(words[1], out x) && Number(words[2], out y))
        {
            // The new tilt stays in place for later frames until another tilt line changes it.
            Input.acceleration = new Vector3(x, y, 0);
            Engine.Frame(FrameLength);
        }
        else if (words.Length == 2 && words[0] == "wait" && Number(words[1], out x))
        {
            // Rounds to whole frames: wait 1 runs 60 frames, while wait 0.005 or a negative time
            // runs none.
            for (int frame = 0; frame < Math.Round(x / FrameLength); frame++)
            {
                Engine.Frame(FrameLength);
            }
        }
        else
        {
            // Numbers that fail to parse, wrong word counts and unknown words all end here, and no
            // frame runs.
            Console.WriteLine("not a command: " + line);
        }
    }

    /// <summary>
    /// Invariant culture makes the dot the decimal sign on any machine, so a comma such as 0,5
    /// fails to parse.
    /// </summary>
    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>
    /// One line of what the screen shows.
    /// </summary>
    static string Screen()
    {
        // Outside GameScene no GamePlay exists, and then no panels are listed.
        GamePlay game = Object.FindObjectsOfType<GamePlay>().FirstOrDefault();
        GameObject[] shown = game == null ? new GameObject[0] : new[] { game.PausePanel, game.GameOverPanel, game.RewardPanel, game.ReloadText, game.ReloadAlert };
        // Joins every Text, every Image fill to at most three decimals, the GamePlay panels that
        // are up, the count of fighters whose root name holds Enemy, the time scale and the scene
        // name.
        return string.Join(" | ", Object.FindObjectsOfType<Text>().Select(t => t.name + ": " + t.text)
            .Concat(Object.FindObjectsOfType<Image>().Select(i => i.name + " " + i.fillAmount.ToString("0.###", CultureInfo.InvariantCulture)))
            .Append("up: " + string.Join(", ", shown.Where(o => o.activeInHierarchy).Select(o => o.name)))
            .Append("enemies: " + Object.FindObjectsOfType<Fighter>().Count(f => f.transform.root.name.Contains("Enemy")))
            .Append("time scale: " + Time.timeScale)
            .Append("scene: " + SceneManager.GetActiveScene().name));
    }

    /// <summary>
    /// Builds a scene by name as its Unity scene holds it; HomeScene holds nothing.
    /// </summary>
    public static void Build(string scene)
    {
        // HomeScene and any other name leave the scene empty.
        if (scene != "GameScene")
        {
            return;
        }
        // SoundSettings comes first, so that its Start makes the sounds before GamePlay's uses them.
        SoundSettings sounds = new GameObject("SoundSettings").AddComponent<SoundSettings>();
        sounds.BGSoundPrefab = Sound("BGSound");
        sounds.BeepSoundPrefab = Sound("BeepSound");
        sounds.FireSoundPrefab = Sound("FireSound");
        sounds.EmptySoundPrefab = Sound("EmptySound");
        sounds.ReloadSoundPrefab = Sound("ReloadSound");

        GameObject camera = new GameObject("ARCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<Animator>();
        // Enemy raycasts hit this collider, and the Fighter on the same object takes their damage.
        camera.AddComponent<CapsuleCollider>().radius = 0.5f;
        Fighter player = camera.AddComponent<Fighter>();
        // 300 health against 10 damage per enemy shot lasts thirty hits.
        player.healthPower = 300;
        player.healthImage = Ui<Image>("HealthBar", null);
        camera.AddComponent<TiltAround>();
        camera.AddComponent<CameraOffsetScript>().tran = Ui<Text>("CameraPosition", null);
        GameObject gun = new GameObject("Gun");
        // As a child of the camera, its root is ARCamera, which does not contain Enemy. So this
        // gun fires only when called and shoots along the camera's facing.
        gun.transform.parent = camera.transform;
        // 50 damage against an enemy's 100 health kills in two hits.
        gun.AddComponent<Weapon>().damagePower = 50;
        gun.AddComponent<GunController>();

        GamePlay game = new GameObject("GamePlay").AddComponent<GamePlay>();
        game.ARCameraObj = camera;
        game.PausePanel = Hidden("PausePanel");
        game.GameOverPanel = Hidden("GameOverPanel");
        game.RewardPanel = Hidden("RewardPanel");
        game.ReloadText = Hidden("ReloadText");
        game.ReloadAlert = Hidden("ReloadAlert");
        game.Message = Ui<Text>("Message", null);
        game.Message.gameObject.SetActive(false);
        game.Points = Ui<Text>("Points", null);
        game.Points.text = "0";
        game.Best = Ui<Text>("Best", null);
        // Parented to the game-over panel, so these are up only while that panel is.
        game.FinalPoints = Ui<Text>("FinalPoints", game.GameOverPanel.transform);
        game.FinalBest = Ui<Text>("FinalBest", game.GameOverPanel.transform);
        game.Bullets = Ui<Image>("Bullets", null);

        // Spawn points ahead and to the sides of the camera, none in another's line to the camera.
        EnemyGenerator generator = game.gameObject.AddComponent<EnemyGenerator>();
        generator.RightPoints = new[] { Point("RightPoint1", 6, 6), Point("RightPoint2", 8, 3) };
        generator.LeftPoints = new[] { Point("LeftPoint1", -6, 6), Point("LeftPoint2", -8, 3) };
        generator.FrontPoint = Point("FrontPoint", 0, 10);
        // Each prefab name contains Enemy, so its gun fires at the camera every two seconds and
        // Screen counts it. The tests index kinds by this order: right, left, front.
        generator.EnemyPrefabs = new[] { Enemy("RightEnemy"), Enemy("LeftEnemy"), Enemy("FrontEnemy") };
    }

    /// <summary>
    /// An inactive object: hidden, or a prefab that takes no part in frames.
    /// </summary>
    static GameObject Hidden(string name)
    {
        GameObject hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    /// <summary>
    /// An inactive object with an AudioSource, from which SoundSettings makes its sound.
    /// </summary>
    static GameObject Sound(string name)
    {
        GameObject sound = Hidden(name);
        sound.AddComponent<AudioSource>();
        return sound;
    }

    static GameObject Enemy(string name)
    {
        GameObject enemy = Hidden(name);
        enemy.AddComponent<Animator>();
        enemy.AddComponent<CapsuleCollider>().radius = 1;
        // 100 health takes two shots of the player's 50.
        enemy.AddComponent<Fighter>().healthPower = 100;
        enemy.AddComponent<Weapon>().damagePower = 10;
        enemy.AddComponent<GunController>();
        return enemy;
    }

    /// <summary>
    /// Spawn points lie on the ground plane at y 0, at the given x and z.
    /// </summary>
    static GameObject Point(string name, float x, float z)
    {
        GameObject point = new GameObject(name);
        point.transform.position = new Vector3(x, 0, z);
        return point;
    }

    /// <summary>
    /// With a null parent the element sits at the scene root.
    /// </summary>
    static T Ui<T>(string name, Transform parent) where T : Component, new()
    {
        GameObject element = new GameObject(name);
        element.transform.parent = parent;
        return element.AddComponent<T>();
    }
}

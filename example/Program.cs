// The start: does the engine's part and no more. Load builds the scene, as a Unity scene file would
// hold it, and Main reads a player's taps as commands: "click NAME" or "wait SECONDS", one a line.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Load sets these each time it builds a scene and Status reads them, so Status always reports
    /// the latest scene.
    /// </summary>
    static SnakeMovement snake;
    static ObstacleManager obstacles;
    static GameObject[] bars, cubes;

    /// <summary>
    /// Reads standard input until it ends and prints Status after each command that worked.
    /// </summary>
    public static void Main()
    {
        Load();
        for (string line; (line = System.Console.ReadLine()) != null;)
        {
            string[] words = line.Trim().Split(' ', 2);
            // A name that matches no button makes Click return false, so the line is reported as
            // unknown.
            if (words[0] == "click" && words.Length == 2 && Click(words[1]))
            {
                System.Console.WriteLine(Status());
            }
            else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
            {
                Wait(seconds);
                System.Console.WriteLine(Status());
            }
            else
            {
                System.Console.WriteLine("Unknown command or name: " + line);
            }
        }
    }

    /// <summary>
    /// Host.Reset destroys whatever an earlier Load built, so Load can run again. All fields below
    /// are set before the one frame at the end, which is the first to send Awake and Start, so the
    /// scripts wake to the finished scene.
    /// </summary>
    public static void Load()
    {
        Host.Reset();
        // Prefabs sit under an inactive object, so they never run themselves.
        var prefabs = Make("Prefabs");
        prefabs.SetActive(false);

        var camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>().orthographicSize = 5;
        var cameraMovement = camera.AddComponent<CameraMovement>();

        var audio = Make("AudioMaster").AddComponent<AudioMaster>();
        audio.menuMusicClip = new AudioClip { name = "menu music", length = 60 };
        audio.ingameMusicClip = new AudioClip { name = "ingame music", length = 60 };
        audio.clickClip = new AudioClip { name = "click", length = 0.1f };
        audio.foodClip = new AudioClip { name = "food", length = 0.5f };
        audio.blockClip = new AudioClip { name = "block", length = 0.5f };
        audio.gameoverClip = new AudioClip { name = "gameover", length = 2 };

        snake = Make("SnakeManager", null, "SnakeManager").AddComponent<SnakeMovement>();
        snake.initialAmount = 3;
        // The prefab sits under the inactive Prefabs object, so only the copies that
        // SnakeMovement.Start instantiates are live.
        snake.BodyPrefab = Make("Body", prefabs.transform, "Snake");
        cameraMovement.sm = snake;

        var character = Make("Character", null, "SnakeAvatar");
        character.AddComponent<CharMovement>().snakeGo = snake.gameObject;
        character.AddComponent<CircleCollider2D>();

        obstacles = Make("ObstacleManager").AddComponent<ObstacleManager>();
        obstacles._ObstacleAppearanceF = 100;
        obstacles.ObstimeBetweenFoodSpawn = 1;
        var food = Make("Food", prefabs.transform);
        // The tests expect copies of this prefab to switch the collider on after their mesh
        // blinks.
        food.AddComponent<CircleCollider2D>().enabled = false;
        var mesh = Make("Mesh", food.transform);
        mesh.AddComponent<MeshRenderer>();
        mesh.AddComponent<ObstacleFirstApear>();
        var particles = Make("Particles", food.transform);
        particles.SetActive(false);
        // If the type has no field of that name, GetField returns null and Set throws.
        Set(food.AddComponent<ObstacleAnim>(), "particleSystem", particles);
        obstacles._ObstaclePrefab = food;

        // A block row ahead of the snake: the character meets the cube at x = 0.
        var colors = Make("Blocks").AddComponent<ColorHandler>();
        colors._CubeMaterialColor = new[] { "red", "green", "blue", "yellow", "purple" }.Select(n => new Material { name = n }).ToArray();
        // cubes is the same array as colors._Cubes, so filling it fills the handler's array, which
        // needs at least four slots.
        cubes = colors._Cubes;
        for (int i = 0; i < 4; i++)
        {
            cubes[i] = Make("Cube " + i, null, "Box");
            // x = 1.5 * (i - 2) gives -3, -1.5, 0 and 1.5, all at y 5, so cube 2 stands on the
            // snake's line.
            cubes[i].transform.position = new Vector3(1.5f * (i - 2), 5f, 0f);
            cubes[i].AddComponent<MeshRenderer>();
            cubes[i].AddComponent<CircleCollider2D>();
            var id = cubes[i].AddComponent<BarId>();
            id._BarId = 1;
            id._BoxId = i;
        }
        // The tests expect only one of these two bars, at x 0 and x 5, to be left after Load.
        bars = new[] { Bar(0f), Bar(5f) };

        var canvas = Make("Canvas").AddComponent<Canvas>().transform;
        var controller = Make("GameController").AddComponent<GameController>();
        Make("Play", canvas).AddComponent<Button>().onClick.AddListener(controller.StartGame);
        Switch<SwitchMusicButton>("Music", canvas);
        Switch<SwitchSoundButton>("Sound", canvas);
        var link = Make("Link", canvas);
        link.AddComponent<Button>();
        var openLink = link.AddComponent<OpenLinkButton>();
        Set(openLink, "urlAddress", "https://example.com/snake");
        Make("Rate", canvas).AddComponent<Button>().onClick.AddListener(openLink.RateUS);

        // This 0.02-second frame runs Awake, OnEnable, Start and Update, so the snake's parts
        // exist when Load returns.
        Host.Frame(0.02f);
    }

    // A player's tap on the button of that name; false when there is none.
    public static bool Click(string name)
    {
        // Inactive buttons count too, and the listeners run within this call, with no frame
        // passing.
        var button = Object.FindObjectOfType<Canvas>().GetComponentsInChildren<Button>(true).FirstOrDefault(b => b.name == name);
        button?.onClick.Invoke();
        return button;
    }

    public static void Wait(float seconds)
    {
        // Frames are 0.02 seconds each, with the count rounded to the nearest whole number: 1.4
        // seconds gives 70, 0.01 gives 1, and 0.009 or less gives none.
        for (int i = 0; i < (int)(seconds * 50 + 0.5f); i++) Host.Frame(0.02f);
    }

    public static string Status()
    {
        // Bars and boxes count only those not destroyed, through the Object-to-bool conversion,
        // and food is the obstacle manager's child count.
        var music = AudioMaster.instance.GetComponent<AudioSource>();
        return $"{GameController.gameState}: head {snake.BodyParts[0].position}, camera {Camera.main.transform.position}, "
            + $"food {obstacles.transform.childCount}, bars {bars.Count(b => b)}, boxes {cubes.Count(c => c)}, music {music.clip} at {music.volume}";
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        return g;
    }

    static GameObject Bar(float x)
    {
        var bar = Make("Bar");
        bar.transform.position = new Vector3(x, 2f, 0f);
        bar.AddComponent<AutoDestroyBar>();
        bar.AddComponent<CircleCollider2D>();
        return bar;
    }

    static void Switch<T>(string name, Transform canvas) where T : Component, new()
    {
        // Sprites are named after the button, such as "Music on" and "Music off", and the tests
        // read these names back from the Image.
        var button = Make(name, canvas);
        button.AddComponent<Button>();
        button.AddComponent<Image>();
        var sprites = button.AddComponent<T>();
        Set(sprites, "onSprite", new Sprite { name = name + " on" });
        Set(sprites, "offSprite", new Sprite { name = name + " off" });
    }

    // Sets a field as the scene file would, private [SerializeField] ones too.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}

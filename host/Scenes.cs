// The scenes, as the engine would load them: each builder makes the objects of one scene with the
// values that its inspector would hold, and blank placeholder sprites and clips whose names tell
// them apart. The table fills the screen: 16 x 9 world units, 120 pixels a unit.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static bool debug;
    public static string serverAddress;

    /// <summary>
    /// Wave n uses element n - 1. Element 0 gives the opening table and plate art, Skip(1) turns
    /// the rest into the slots for waves 2 to 4, and all four name the music clips in the same
    /// order.
    /// </summary>
    public static readonly string[] waveFoods = { "rigatone", "sushi", "gambero", "scarafaggio" };

    /// <summary>
    /// debugMode ticks GameManager.debugMode and lets player 1's gripper follow the mouse.
    /// </summary>
    public static void Register(bool debugMode, string address)
    {
        debug = debugMode;
        serverAddress = address;
        // Builders are only stored here, and Engine.Load looks them up by name, so Register has to
        // run before the first Load.
        Engine.scenes["StartScene"] = StartScene;
        Engine.scenes["Game"] = Game;
        Engine.scenes["Controller"] = Controller;
    }

    public static void StartScene()
    {
        MainCamera();
        GameObject background = Make("Background", new Vector3());
        Add<SpriteRenderer>(background, ("sprite", Art("background-1", 16, 9)));
        GameObject credits = Make("Credits", new Vector3(0, -3));
        Add<SpriteRenderer>(credits, ("sprite", Art("credits", 6, 2)));
        Add<MainSceneManager>(Make("MainSceneManager", new Vector3()), ("backgroundSprite", Art("background-2", 16, 9)),
            ("background", background), ("Credits", credits), ("timeToChange", 1f));
        GameObject music = Make("AudioSourceMenu", new Vector3());
        // Play is called while the scene is built, so the menu clip already reports as playing in
        // the scene's first frame.
        Add<AudioSource>(music, ("clip", new AudioClip { name = "music-menu" })).Play();
        Add<AudioSourceMenu>(music);
    }

    /// <summary>
    /// The table's and the plate's sprites hold the art of waves 2 to 4: goToNext shows slot n when
    /// wave n ends.
    /// </summary>
    public static void Game()
    {
        Camera camera = MainCamera();
        GameObject table = Make("Table", new Vector3(), tag: "Table");
        Add<SpriteRenderer>(table, ("sprite", Art("table-rigatone", 16, 9)));
        // Skip(1) leaves three sprites: index 0 is table-sushi, 1 is table-gambero and 2 is
        // table-scarafaggio.
        Add<Table>(table, ("sprites", waveFoods.Skip(1).Select(f => Art("table-" + f, 16, 9)).ToArray()));
        GameObject plate = Make("Plate", new Vector3(), tag: "plate");
        Add<SpriteRenderer>(plate, ("sprite", Art("plate-rigatone", 10, 6)));
        Add<Plate>(plate, ("sprites", waveFoods.Skip(1).Select(f => Art("plate-" + f, 10, 6)).ToArray()));

        GameObject music = Make("AudioManager", new Vector3());
        Add<AudioSource>(music);
        // One clip per food, in waveFoods order: music-rigatone, music-sushi, music-gambero,
        // music-scarafaggio.
        AudioManager audiomanager = Add<AudioManager>(music, ("clips", waveFoods.Select(f => new AudioClip { name = "music-" + f }).ToList()));

        GameObject food = Make("Food", new Vector3());
        // Twelve sprites, with health outer and type inner: 0 to 3 are plain sushi, rigatone,
        // gambero and scarafaggio, 4 to 7 the bad- ones and 8 to 11 the gold- ones. So index 4 ×
        // health + type, for example 4 × 1 + 1 = 5, is bad-rigatone; this type order differs from
        // waveFoods.
        Add<Food>(food, ("sprites", (from health in new[] { "", "bad-", "gold-" }
            from type in new[] { "sushi", "rigatone", "gambero", "scarafaggio" }
            select Art(health + type, 0.6f, 0.6f)).ToList()));
        GameObject piece = Make("FoodPiece", new Vector3(), food.transform, "food");
        Add<FoodController>(piece);
        Add<Rigidbody2D>(piece);
        Add<CircleCollider2D>(piece, ("radius", 0.3f));
        Add<SpriteRenderer>(piece);
        // Prefab takes Food and its piece out of Engine.objects, so the Wake at the end of Load
        // skips their components, and frames never reach them; only copies made by Instantiate get
        // Awake and run.
        Engine.Prefab(food);

        GameObject wave = Make("Wave", new Vector3());
        Add<Wave>(wave, ("food", food), ("table", table.transform), ("numberFood", 5), ("distanceSpawnX", 4f),
            ("distanceSpawnY", 2.5f), ("goldProb", 0.3f), ("badProb", 0.3f));
        Engine.Prefab(wave);

        GameObject count = Make("Count", new Vector3(0, 4));
        GameManager manager = Add<GameManager>(Make("GameManager", new Vector3()), ("roundDuration", 30f), ("numberWaves", 4f),
            ("wave", wave), ("audiomanager", audiomanager), ("Count", Add<Text>(count)), ("debugMode", debug));

        // Player n starts near border n: left, right, top, bottom.
        Vector3[] starts = { new Vector3(-6, 0), new Vector3(6, 0), new Vector3(0, 3.5f), new Vector3(0, -3.5f) };
        // With orthographicSize 4.5 and a 16 x 9 view, ±8 and ±4.5 are the screen edges; starts
        // lie 2 units in from the sides and 1 unit in from the top and bottom.
        Vector3[] edges = { new Vector3(-8, 0), new Vector3(8, 0), new Vector3(0, 4.5f), new Vector3(0, -4.5f) };
        var moves = new Move[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject player = Make("Player" + (i + 1), new Vector3());
            Add<Player>(player);
            ArmController arm = Add<ArmController>(player);
            GameObject gripper = Make("Gripper" + (i + 1), starts[i], player.transform);
            Add<CircleCollider2D>(gripper, ("radius", 0.5f));
            Add<SpriteRenderer>(gripper, ("sprite", Art("gripper", 1, 1)));
            // Only player 1's gripper gets _usable, and only with debug set. The names, spelling
            // included, must match the fields exactly, since Add looks them up by name.
            Add<PointOfEffectController>(gripper, ("mainCamera", camera), ("table", table), ("_usable", debug && i == 0),
                ("arm", arm), ("_speed", 10f), ("_smootDstRadius", 4f), ("_attachedSpeed", 10f), ("MalusTime", 5f));
            // moves[i] belongs to player i + 1, and NetworkServerUI receives them in that order.
            moves[i] = Add<Move>(gripper);
            Make("GripPoint" + (i + 1), starts[i], gripper.transform);

            GameObject border = Make("Border" + (i + 1), edges[i]);
            // Side borders are 1 x 9 and the top and bottom ones 16 x 1, so each, centred on its
            // edge, spans a whole side of the screen.
            Add<BoxCollider2D>(border, ("size", i < 2 ? new Vector2(1, 9) : new Vector2(16, 1)));
            Add<OnBorder>(border, ("Player", gripper));
            GameObject score = Make("Score" + (i + 1), edges[i]);
            Add<Text>(score);
            Add<Score>(score, ("player", player));
        }
        Add<NetworkServerUI>(Make("NetworkServerUI", new Vector3()), ("playerS", moves), ("manager", manager));
    }

    public static void Controller()
    {
        MainCamera();
        NetworkClientUI client = Add<NetworkClientUI>(Make("NetworkClientUI", new Vector3()), ("serverAddress", serverAddress));
        GameObject cursor = Make("Cursor", new Vector3());
        Add<SpriteRenderer>(cursor, ("sprite", Art("cursor", 0.5f, 0.5f)));
        Add<MoveClient>(cursor, ("client", client));
    }

    private static Camera MainCamera()
    {
        // Camera.main finds the camera by this tag; 2 × 4.5 units over Screen.height's 1080 pixels
        // gives the 1/120 unit a pixel that ScreenToWorldPoint uses.
        GameObject camera = Make("Main Camera", new Vector3(), tag: "MainCamera");
        return Add<Camera>(camera, ("orthographicSize", 4.5f));
    }

    private static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent;
        g.transform.position = position;
        return g;
    }

    /// <summary>
    /// Adds the component with the values of its fields, serialized private ones too.
    /// </summary>
    private static T Add<T>(GameObject g, params (string name, object value)[] fields) where T : Component
    {
        T c = g.AddComponent<T>();
        foreach (var field in fields)
            typeof(T).GetField(field.name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, field.value);
        return c;
    }

    private static Sprite Art(string name, float width, float height)
    {
        return new Sprite { name = name, size = new Vector2(width, height) };
    }
}

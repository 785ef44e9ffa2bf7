// The host's part: project settings (layers and which of them ignore each other), the prefabs and
// clips that src/ loads from Resources, and the scenes. The engine's scene and prefab files are not
// in the repository, so they are built here in code; art and sound are blank placeholders.
using System.Reflection;
using TMPro;
using UnityEngine;

public static class Scenes
{
    const int Default = 0, Player = 8, Wall = 9, Enemy = 11, EnemyProjectile = 12, PlayerProjectile = 13, Pickup = 14;
    static GameObject[] prefabs;

    /// <summary>Project settings, Resources and the scenes Main (0), Custom_Level (1) and FunBall (2).</summary>
    public static void Setup()
    {
        // Named from layer 8 upward in this order, and the constants above rely on it: Wall is 9,
        // PlayerDamagePossibility 10, Enemy 11 and so on up to Pickup at 14. Inserting a name
        // shifts every layer after it.
        string[] layers = { "Player", "Wall", "PlayerDamagePossibility", "Enemy", "EnemyProjectile", "PlayerProjectile", "Pickup" };
        Engine.NameLayer(Default, "Default");
        for (int i = 0; i < layers.Length; i++) Engine.NameLayer(Player + i, layers[i]);
        // These layer pairs never collide or trigger: the Player with its own shots, enemies with
        // their shots and with each other, and shots with shots of either side.
        foreach (var (a, b) in new[] { (Player, PlayerProjectile), (Enemy, EnemyProjectile), (Enemy, Enemy),
                     (EnemyProjectile, EnemyProjectile), (PlayerProjectile, PlayerProjectile), (EnemyProjectile, PlayerProjectile) })
            Physics.IgnoreLayerCollision(a, b);
        // Each clip is registered under its own name. Control loads Music1, and the Passages name
        // Music1 and Music2, by these strings.
        foreach (var clip in new[] { "TP", "Death", "HealthGain", "ItemAcquire", "Music1", "Music2" })
            Engine.Resource(clip, new AudioClip(clip));

        // Made once: GameUtilities keeps the prefabs it loads for the life of the program.
        if (prefabs == null)
        {
            var zeb = Foe<ZebMovement>("Zeb", 0, 0, null, 10);
            zeb.AddComponent<DestroyOnTime>();
            // Bullet must stay first, because Hero hands prefabs[0] to HasInventory as its
            // bulletPrefab.
            prefabs = new[]
            {
                Shot("Bullet", "Bullet", PlayerProjectile, -10, DestroyOnTime.BULLET_DESTROY),
                Shot("Missile", "Missile", PlayerProjectile, -20, 1),
                Shot("Enemy Bullet", "Enemy", EnemyProjectile, -5, 2),
                Box("Health Pickup", 0, 0, 0.5f, 0.5f, Pickup, null, true, "Health"),
                zeb,
            };
        }
        // This runs on every Setup, so the same prefab objects are registered again under their
        // names.
        foreach (var prefab in prefabs) Engine.Resource(prefab.name, prefab);

        // The order of these calls gives the build indices 0, 1 and 2. LoadScene by name also
        // looks up this order.
        Engine.AddScene("Main", BuildMain);
        Engine.AddScene("Custom_Level", BuildCustomLevel);
        Engine.AddScene("FunBall", BuildFunBall);
    }

    /// <summary>Two rooms joined by a door at x 20; the README has the map.</summary>
    static void BuildMain()
    {
        // Floor and ceiling span x -20 to 48. The walls leave a room from x -19 to 46 and y 0 to
        // 9. The Divider fills y 3 to 9 at x 19 to 21, leaving the doorway below it.
        Box("Floor", 14, -0.5f, 68, 1);
        Box("Ceiling", 14, 9.5f, 68, 1);
        Box("Left Wall", -19.5f, 4.5f, 1, 9);
        Box("Right Wall", 46.5f, 4.5f, 1, 9);
        Box("Divider", 20, 6, 2, 6);
        var room1 = new GameObject("Room 1") { tag = "Room" }.transform;
        var room2 = new GameObject("Room 2") { tag = "Room" }.transform;

        // The tunnel's underside is at y 1.6. The standing form (y 0 to 2) cannot pass under it,
        // but the morphed one (y 0 to 1) can.
        Box("Tunnel", -15.5f, 2.1f, 3, 1, Wall, room1);
        Item("Long Beam", "Long Beam", -12, room1, true);
        Item("Missle Launcher", "Missle Launcher", -10, room1, true);
        Item("Anti Gravity", "AntiGravity", -8, room1, true);
        Item("Morph Ball", "MorphBall", -6, room1, true);
        Item("Missle Pickup", "Missle Pickup", -4, room1, false);
        Item("Health Pickup", "Health", -2, room1, false);
        Box("Checkpoint", 6, 1, 1, 2, Default, room1, true).AddComponent<HasPlayerPositionUpdater>();
        foreach (var x in new[] { 7.5f, 8.5f })
        {
            var lava = Box("Lava", x, 0.5f, 1, 1, Default, room1, true, "Lava");
            lava.AddComponent<IsLava>();
            var look = lava.AddComponent<LavaRenderController>();
            look.isTopLava = true;
            look.topLavaSprite = new Sprite("Lava Top");
        }
        Box("Zoomer Block", 12, 2.6f, 1, 1, Wall, room1);
        // One goes round clockwise from the top, the other counter-clockwise from underneath.
        foreach (var (name, y, turn) in new[] { ("Zoomer", 3.7f, 0), ("Zoomer 2", 1.5f, 180) })
        {
            // Each Zoomer sits 0.1 off the block, which spans y 2.1 to 3.1. The first rests from
            // 3.2 upward; the second, turned over, reaches up to 2.0.
            var zoomer = Foe<ZoomerMovement>(name, 12, y, room1, 20);
            zoomer.transform.Rotate(0, 0, turn);
            zoomer.AddComponent<HasDisableOnCameraInvisible>();
        }
        var sign = Box("Door Sign", 14.75f, 1, 1.5f, 2, Default, room1, true);
        sign.AddComponent<Canvas>().enabled = false;
        sign.AddComponent<TextMeshProUGUI>().text = "X shoots the door";
        sign.AddComponent<AppearOnEnter>();

        // The two halves fill the doorway (x 19 to 21, y 0 to 3) and belong to neither room.
        foreach (var x in new[] { 19.25f, 20.75f }) Box("Door", x, 1.5f, 0.5f, 3, Wall, null, false, "Door").AddComponent<DoorControl>();
        // The passage on the room 1 side sends the camera to x 40 and plays Music2. The one on the
        // room 2 side goes back to x -14, the camera's lower limit, and plays Music1.
        Passage(19.75f, room2, 40, "Music2");
        Passage(20.25f, room1, -14, "Music1");

        // At y 8.4 their tops are at 8.9, just under the ceiling at 9.
        Foe<ReoMovement>("Reo", 25, 8.4f, room2, 20);
        Foe<SkreeMovement>("Skree", 33, 8.4f, room2, 20);
        Box("Ripper Block", 36, 4.5f, 1, 1, Wall, room2);
        Box("Ripper Block", 42, 4.5f, 1, 1, Wall, room2);
        // Health 0 gives the Ripper no HasHealth. Between the blocks its centre can move from x 37
        // to 41.
        var ripper = Foe<RipperMovement>("Ripper", 39, 4.5f, room2, 0);
        ripper.AddComponent<AudioSource>().clip = new AudioClip("Ripper");
        ripper.AddComponent<PauseOnPlayerProjectileHit>();
        var spawner = new GameObject("Zeb Spawner", typeof(ZebSpawner));
        spawner.transform.parent = room2;
        // This is below the floor, whose top is at y 0.
        spawner.transform.position = new Vector3(43, -2);
        // The Missile Door closes the gap under the Closet Wall (y 3 to 9), so the pickup at x
        // 45.5 can be reached only through it.
        Set(Box("Missile Door", 44.75f, 1.5f, 0.5f, 3, Wall, room2, false, "Missile Door").AddComponent<DoorControl>(), "requiresMissile", true);
        Box("Closet Wall", 44.75f, 6, 0.5f, 6, Wall, room2);
        Item("Missle Pickup", "Missle Pickup", 45.5f, room2, false);

        var missles = Ui();
        var hint = new GameObject("Gravity Hint", typeof(RectTransform), typeof(Canvas), typeof(AppearOnItemGrab));
        hint.AddComponent<TextMeshProUGUI>().text = "C flips gravity";
        // The live Player and the one registered below share the same missile text.
        var player = Hero(missles);
        // The prefab that GameControl spawns when checkpoints is on.
        Engine.Resource("Player", Hero(missles));
        Control(player, true);
        // The parent setter keeps the world position, so the local position is zeroed afterwards
        // to put the shake on the camera.
        var shake = new GameObject("Screen Shake", typeof(ScreenShakeEffect));
        shake.transform.parent = View(player.transform, -14, 14);
        shake.transform.localPosition = Vector3.zero;
    }

    static void BuildCustomLevel()
    {
        // The floor spans x -30 to 30, and the camera stays between -10 and 20.
        Box("Floor", 0, -0.5f, 60, 1);
        var player = Hero(Ui());
        Control(player, false);
        View(player.transform, -10, 20);
    }

    /// <summary>The ball in a walled box; the callback prints what it hit.</summary>
    static void BuildFunBall()
    {
        // The walls leave an inner box from -4.5 to 4.5 on both axes.
        Box("Bottom", 0, -5, 11, 1, Default);
        Box("Top", 0, 5, 11, 1, Default);
        Box("Left", -5, 0, 1, 11, Default);
        Box("Right", 5, 0, 1, 11, Default);
        var ball = Box("Fun Ball", 0, 0, 1, 1, Default);
        ball.AddComponent<Rigidbody>().useGravity = false;
        ball.AddComponent<EECS494FunBallController>().collision_callbacks.Add(hit => Debug.Log("Fun Ball hit " + hit.gameObject.name));
    }

    static GameObject Box(string name, float x, float y, float width, float height, int layer = Wall, Transform parent = null,
        bool trigger = false, string tag = "Untagged")
    {
        var go = new GameObject(name) { layer = layer, tag = tag };
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y);
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, 1);
        box.isTrigger = trigger;
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>Sets a field as the inspector would, private [SerializeField] ones too.</summary>
    static T Set<T>(T component, string field, object value)
    {
        // An unknown field name makes GetField return null, and SetValue then throws. Private
        // fields declared in a base class are not found either.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        return component;
    }

    static GameObject Shot(string name, string tag, int layer, float damage, float lifetime)
    {
        // The shot is built at the origin as a trigger; Instantiate places the copies.
        var shot = Box(name, 0, 0, 0.5f, 0.25f, layer, null, true, tag);
        shot.AddComponent<Rigidbody>().useGravity = false;
        shot.AddComponent<DestroyOnTime>().destroyTime = lifetime;
        shot.AddComponent<DestroyOnTriggerEnter>();
        shot.AddComponent<ChangeHealthOnTouch>().health_change = damage;
        return shot;
    }

    static void Item(string name, string tag, float x, Transform room, bool pause)
    {
        var item = Box(name, x, 0.5f, 0.5f, 0.5f, Pickup, room, true, tag);
        if (pause) item.AddComponent<HasPauseOnPickup>();
    }

    /// <summary>An enemy: a flying trigger that hurts and pushes the Player; with health it can be shot.</summary>
    static GameObject Foe<T>(string name, float x, float y, Transform room, float health) where T : Component
    {
        var foe = Box(name, x, y, 1, 1, Enemy, room, true, "Enemy");
        foe.AddComponent<Rigidbody>().useGravity = false;
        foe.AddComponent<T>();
        var touch = foe.AddComponent<ChangeHealthOnTouch>();
        touch.knockbackX = touch.knockbackY = 5;
        touch.invincibilityDuration = 1.5f;
        if (health > 0)
        {
            Set(foe.AddComponent<HasHealth>(), "health", health);
            foe.AddComponent<HasDamageAnimation>();
            foe.AddComponent<HealthPickupSpawnOnDestroy>();
        }
        return foe;
    }

    /// <summary>One side of the doorway: a RoomController for a Player coming from that side.</summary>
    static void Passage(float x, Transform keep, float farCamX, string music)
    {
        // This is a solid 0.5 by 8 box from y 0 to 8, with no Rigidbody.
        var passage = new GameObject("Room Controller") { layer = Wall };
        passage.transform.position = new Vector3(x, 4);
        passage.AddComponent<BoxCollider>().size = new Vector3(0.5f, 8, 1);
        var rooms = passage.AddComponent<RoomController>();
        rooms.roomKeptActive = keep.gameObject;
        rooms.storedCamPos = new Vector3(farCamX, 4, -10);
        rooms.bgmName = music;
    }

    /// <summary>The Player at (0, 1): a root with the body and controls, and the Standing and Morphed forms.</summary>
    static GameObject Hero(TextMeshProUGUI missles)
    {
        // The forms are parented while the root is at the origin, so they sit at local (0, 0) and
        // move with it to (0, 1). Standing then spans y 0 to 2 and Morphed y 0 to 1, both resting
        // on the floor.
        var player = new GameObject("Player") { tag = "Player", layer = Player };
        var body = player.AddComponent<Rigidbody>();
        var standing = Form(player, "Standing", new Vector3(1, 2, 1), Vector3.zero);
        var morphed = Form(player, "Morphed", Vector3.one, new Vector3(0, -0.5f));
        // Only Standing is active at the start.
        morphed.SetActive(false);
        player.transform.position = new Vector3(0, 1);
        Set(player.AddComponent<HasHealth>(), "health", 30f);
        // This needs the prefabs built by Setup; prefabs[0] is the Bullet.
        Set(Set(player.AddComponent<HasInventory>(), "misslesText", missles), "bulletPrefab", prefabs[0]);
        player.AddComponent<HasLavaDetector>();
        player.AddComponent<PlayerRun>();
        player.AddComponent<PlayerDirection>();
        var state = player.AddComponent<PlayerState>();
        state.standing = standing;
        state.morphed = morphed;
        player.AddComponent<PlayerHealth>();
        player.AddComponent<PlayerKnockback>().rb = body;
        var detector = player.AddComponent<PlayerCollisionDetection>();
        detector.offsetPoints = new[] { -0.5f, 0.5f };
        detector.collisionLength = 0.6f;
        return player;
    }

    static GameObject Form(GameObject player, string name, Vector3 size, Vector3 center)
    {
        var form = new GameObject(name) { tag = "Player", layer = Player };
        form.transform.parent = player.transform;
        var box = form.AddComponent<BoxCollider>();
        box.size = size;
        box.center = center;
        form.AddComponent<SpriteRenderer>();
        form.AddComponent<Animator>();
        form.AddComponent<AudioSource>().clip = new AudioClip("Jump");
        form.AddComponent<PlayerJump>();
        return form;
    }

    /// <summary>The UI panel with the health and missile texts; returns the missile text, hidden.</summary>
    static TextMeshProUGUI Ui()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        var panel = new GameObject("Panel", typeof(RectTransform), typeof(LerpToDesiredUIPosition));
        panel.transform.parent = canvas.transform;
        // This matches the starting health of 30 set in Hero.
        Text("Health UI", panel.transform).text = "EN: 30";
        var missles = Text("Missles UI", panel.transform);
        missles.gameObject.SetActive(false);
        return missles;
    }

    static TextMeshProUGUI Text(string name, Transform parent)
    {
        var text = new GameObject(name, typeof(RectTransform), typeof(TextMeshProUGUI));
        text.transform.parent = parent;
        return text.GetComponent<TextMeshProUGUI>();
    }

    /// <summary>GameControl with its music, SceneLoadActions aimed at the Player's start, Cheats and ToggleLevels.</summary>
    static void Control(GameObject player, bool classic)
    {
        var control = new GameObject("GameControl", typeof(AudioSource), typeof(GameControl), typeof(SceneLoadActions), typeof(Cheats), typeof(ToggleLevels));
        var music = control.GetComponent<AudioSource>();
        // This is the clip Setup registered; it is null if Setup has not run.
        music.clip = Resources.Load<AudioClip>("Music1");
        music.Play();
        control.GetComponent<GameControl>().player = player;
        // targetPosition is the Player's start, (0, 1), taken now before the Player moves.
        Set(Set(control.GetComponent<SceneLoadActions>(), "player", player.transform), "targetPosition", player.transform.position);
        control.GetComponent<ToggleLevels>().currentlyInClassicLevel = classic;
    }

    /// <summary>The main camera, following the Player between the x limits.</summary>
    static Transform View(Transform player, float minX, float maxX)
    {
        var view = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
        // y 4 and z -10 match the limits below and the positions stored by the Passages.
        view.transform.position = new Vector3(0, 4, -10);
        var follow = view.AddComponent<CameraController>();
        follow.player = player;
        follow.camMin = new Vector3(minX, 4, -10);
        follow.camMax = new Vector3(maxX, 4, -10);
        return view.transform;
    }
}

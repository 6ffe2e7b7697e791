// The host's part: scene 0 (the menu) and scene 1 (the level) laid out in code, with each
// script's serialized fields set by reflection, as the engine's scene loader does.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>
    /// Layer numbers, not masks: a one-layer mask is 1 &lt;&lt; layer, so the ground mask is 1
    /// &lt;&lt; 8 = 256, and layer-0 objects such as the walls and rooms fall outside it.
    /// </summary>
    public const int GroundLayer = 8, EnemyLayer = 9;
    /// <summary>
    /// These are set as each scene is laid out and are never cleared. After a scene load the old
    /// objects are destroyed, so stale references test false in if checks even though they are not
    /// null.
    /// </summary>
    public static GameObject timeline, player, heart, canvas;
    public static AudioSource sound;

    /// <summary>
    /// Starts the game as a fresh run of the program would, on the menu.
    /// </summary>
    public static void Start()
    {
        Time.timeScale = 1;
        AudioListener.pause = false;
        Application.isPlaying = true;
        Input.held.Clear();
        Engine.scenes = new Action[] { Menu, Level };
        SceneManager.LoadScene(0);
        // LoadScene only records the index, and this frame ends by loading scene 0. The menu's
        // objects exist, with Awake and OnEnable sent, only after this call.
        Engine.Frame();
    }

    /// <summary>
    /// A key pressed for one frame, then one more frame for what it starts in FixedUpdate (a jump);
    /// or an arrow held (or nothing) for that many frames.
    /// </summary>
    public static bool Type(string command, int frames = 1)
    {
        // A key name goes into Input.down, which Frame empties at its end, so the key is down in
        // the first frame only. Frames becomes 2 whatever count was typed, so z 5 runs two frames.
        if ("space return escape z x r q".Split().Contains(command))
        {
            Input.down.Add(Enum.Parse<KeyCode>(command, true));
            frames = 2;
        }
        else if (command == "right" || command == "left")
            Input.held.Add(command == "right" ? KeyCode.RightArrow : KeyCode.LeftArrow);
        else if (command != "wait")
            return false;
        for (int i = 0; i < frames && Application.isPlaying; i++)
            Engine.Frame();
        // Arrows are released after the run, so right 10 holds for exactly ten frames and the next
        // command starts with no key held.
        Input.held.Clear();
        return true;
    }

    public static string Status()
    {
        // The menu's timeline tests false once a load destroys it, so this branch runs only while
        // the menu is the live scene. Menu sets it again if the menu is reloaded.
        if (timeline)
            return $"menu | timeline {(timeline.activeSelf ? "on" : "off")} | cursor {(Cursor.visible ? "shown" : "hidden")}";
        var body = player.transform;
        string heartForm = heart.GetComponent<Rigidbody2D>().gravityScale > 0 ? "stone" : "balloon";
        var ropeText = canvas.transform.GetChild(0).gameObject;
        // Children 1 to 6 are PauseScreen, PauseText, RespawnText, GoodEnding, BadEnding and
        // EndSong, in the order Level creates them. PauseImage sits under PauseScreen and is not
        // listed.
        var panels = Enumerable.Range(1, 6).Select(i => canvas.transform.GetChild(i).gameObject).Where(g => g.activeSelf).Select(g => g.name);
        var cameras = Engine.objects.Where(g => g.name.StartsWith("Camera") && g.activeSelf).Select(g => g.name);
        // Facing is the sign of localScale.x. The trigger shown is the newest ever set, because
        // the list is never emptied. Enemies are counted by tag, so the untagged Explosion and
        // Blood and their clones are left out.
        var status = string.Join(" | ",
            player.activeSelf ? $"player {body.position} {(body.localScale.x > 0 ? "right" : "left")} {player.GetComponent<Animator>().triggers.LastOrDefault()}" : "player gone",
            heart.activeSelf ? $"heart {heartForm} {heart.transform.position}" : "heart gone",
            ropeText.activeSelf ? ropeText.GetComponent<TextMeshProUGUI>().text : "rope text off",
            "panels " + (panels.Any() ? string.Join(" ", panels) : "none"),
            "enemies " + Engine.objects.Count(g => g.CompareTag("Enemy")),
            "camera " + string.Join(" ", cameras),
            "sounds " + (sound.played.Any() ? string.Join(" ", sound.played) : "none"));
        // Emptied so that the next report holds only sounds played after this one.
        sound.played.Clear();
        return status;
    }

    static void Menu()
    {
        timeline = new GameObject("Timeline");
        Add<MenuManager>(new GameObject("MenuManager"), ("timeline", timeline));
    }

    static void Level()
    {
        LayerMask ground = 1 << GroundLayer;
        // Ground with a pit, a low ceiling, walls, the water and the end, left to right.
        Block("Ground", -14, -6, 11.55f, -4.3f, GroundLayer);
        // The gap from x 11.55 to 12.45 is the pit. Its floor's top at -5.6 lies 1.3 below the
        // ground's top at -4.3.
        Block("Ground", 12.45f, -6, 30, -4.3f, GroundLayer);
        Block("PitFloor", 11.55f, -6, 12.45f, -5.6f, GroundLayer);
        // Its underside at -3.2 is 0.1 above the top of the standing player's head at -3.3.
        Block("Ceiling", 3, -3.2f, 5, -2.5f, GroundLayer);
        Block("Wall", -13.5f, -4.3f, -13, 0, tag: "Wall");
        Block("Wall", -6.5f, -4.3f, -6, -0.3f, tag: "Wall");
        Block("Wall", 26, -4.3f, 26.5f, 0, tag: "Wall");
        Block("Water", 7, -4.3f, 9, -4.15f, tag: "Water", trigger: true);
        Block("End", 22, -4.3f, 24, -1, tag: "End", trigger: true);
        Room("RoomA", -14, 10, "CameraA");
        Room("RoomB", 10, 30, "CameraB");

        // The player's lower half stays solid; the upper half, on a child, is off while crouching.
        player = Block("Player", 1.1f, -4.3f, 2.1f, -3.8f, tag: "Player");
        // Block centred the player at y -4.05. Raising it 0.25 and offsetting the collider by
        // -0.25 keeps the box at -4.3 to -3.8, while the transform sits at its top, where Head,
        // GroundCheck (-4.3) and CeilingCheck (-3.3) are measured from.
        player.transform.position = new Vector3(1.6f, -3.8f, 0);
        player.GetComponent<Collider2D>().offset = new Vector2(0, -0.25f);
        // The head has no body of its own, so physics moves it with the player's body and never
        // pairs it with the lower half.
        var top = Child(player, "Head", 0, 0.25f).AddComponent<BoxCollider2D>();
        top.size = new Vector2(1, 0.5f);
        var body = player.AddComponent<Rigidbody2D>();
        body.gravityScale = 3;
        player.AddComponent<Animator>();
        var controller = Add<CharacterController2D>(player, ("m_AirControl", true), ("m_WhatIsGround", ground),
            ("m_GroundCheck", Child(player, "GroundCheck", 0, -0.5f).transform),
            ("m_CeilingCheck", Child(player, "CeilingCheck", 0, 0.5f).transform), ("m_CrouchDisableCollider", top));
        Add<PlayerMovement>(player, ("controller", controller));

        // It is on the ground layer, so any query using the ground mask can also hit the heart.
        heart = Block("Heart", -0.25f, -3.55f, 0.25f, -3.05f, GroundLayer, "Heart");
        heart.AddComponent<Rigidbody2D>();
        heart.AddComponent<Animator>();
        // The joint keeps the heart within 2 of the player. They start 1.68 apart, from (0, -3.3)
        // to (1.6, -3.8), so the rope begins slack.
        var joint = heart.AddComponent<SpringJoint2D>();
        joint.connectedBody = body;
        joint.distance = 2;
        Add<Heart>(heart, ("bouncingMaterial", new PhysicsMaterial2D { name = "Bouncing" }),
            ("noBouncingMaterial", new PhysicsMaterial2D { name = "NoBouncing" }));
        var rope = new GameObject("Rope");
        rope.AddComponent<LineRenderer>();
        Add<Rope>(rope, ("pos1", player), ("pos2", heart));

        // The canvas: the rope length first, then the panels.
        canvas = new GameObject("Canvas");
        var ropeText = Child(canvas, "RopeLength", 0, 0);
        var text = ropeText.AddComponent<TextMeshProUGUI>();
        text.text = "Cuerda: 2m";
        Add<UIManager>(canvas, ("ropeLengthText", text));
        var pauseScreen = Child(canvas, "PauseScreen", 0, 0, false);
        Add<GameManager>(new GameObject("GameManager"), ("player", player), ("rope", rope), ("heart", heart),
            ("pauseScreen", pauseScreen), ("ropeLengthText", ropeText), ("pauseImage", Child(pauseScreen, "PauseImage", 0, 0)),
            ("pauseText", Child(canvas, "PauseText", 0, 0, false)), ("respawnText", Child(canvas, "RespawnText", 0, 0, false)),
            ("goodEnding", Child(canvas, "GoodEnding", 0, 0, false)), ("badEnding", Child(canvas, "BadEnding", 0, 0, false)),
            ("endSong", Child(canvas, "EndSong", 0, 0, false)));
        var sounds = new GameObject("SoundManager");
        sound = sounds.AddComponent<AudioSource>();
        sounds.AddComponent<SoundManagerScript>();

        // The enemies: a fly at the balloon's height, a slime in the pit, a rabbit behind the walls.
        var explosion = new GameObject("Explosion");
        var blood = new GameObject("Blood");
        explosion.transform.position = blood.transform.position = new Vector3(0, -100, 0);
        GameObject MakeEnemy(string name, float x, float y, float size)
        {
            var enemy = Block(name, x, y, x + size, y + size, EnemyLayer, "Enemy");
            Add<Enemy>(enemy, ("enemyDeathExplosionPrefab", explosion), ("bloodPrefab", blood), ("whatIsGround", ground));
            return enemy;
        }
        // It spans x 15 to 15.6 and y -3.7 to -3.1. With no Rigidbody2D, physics steps never move
        // it; only its scripts can.
        var fly = MakeEnemy("EnemyFly", 15, -3.7f, 0.6f);
        fly.AddComponent<SpriteRenderer>();
        Add<EnemyFly>(fly, ("minPos", 15.3f), ("maxPos", 19f));
        var slime = MakeEnemy("EnemySlime", 11.7f, -5.6f, 0.6f);
        slime.AddComponent<Rigidbody2D>();
        Add<EnemySlime>(slime, ("whatIsGround", ground));
        var rabbit = MakeEnemy("EnemyRabbit", -10, -4.3f, 0.8f);
        rabbit.AddComponent<Rigidbody2D>();
        rabbit.AddComponent<Animator>();
        Add<EnemyRabbit>(rabbit, ("jumpY", 3f), ("whatIsGround", ground));
    }

    /// <summary>
    /// Takes two opposite corners. For example, Ground(-14, -6, 11.55, -4.3) gives a centre of
    /// (-1.225, -5.15) and a size of 25.55 by 1.7.
    /// </summary>
    static GameObject Block(string name, float x0, float y0, float x1, float y1, int layer = 0, string tag = "Untagged", bool trigger = false)
    {
        var g = new GameObject(name) { layer = layer, tag = tag };
        g.transform.position = new Vector3((x0 + x1) / 2, (y0 + y1) / 2, 0);
        var box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(x1 - x0, y1 - y0);
        box.isTrigger = trigger;
        return g;
    }

    static void Room(string name, float x0, float x1, string camera)
    {
        var room = Block(name, x0, -6, x1, 6, trigger: true);
        Child(room, camera, 0, 0, false);
        room.AddComponent<RoomManager>();
    }

    /// <summary>
    /// During a load, SetActive sends no OnEnable or OnDisable, because Enable returns early. Load
    /// then enables only the objects active in the hierarchy.
    /// </summary>
    static GameObject Child(GameObject parent, string name, float x, float y, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, 0);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// This runs while the scene is laid out, so fields are set before the Awake that Load sends
    /// afterwards. A name that isn't found, such as a private field inherited from a base class,
    /// makes GetField return null and SetValue throw.
    /// </summary>
    static T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        foreach (var (field, value) in fields)
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, value);
        return c;
    }
}

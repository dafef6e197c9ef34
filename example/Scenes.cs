// The host's part of the scenes (Unity scenes are not written): builds the objects a scene would
// hold, with the real scripts wired as the scene wires them. Sprites and clips are blank placeholders.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects each scene holds and registers those builders with SceneManager by
/// build index and name. Make creates a named, tagged, positioned object and sets whether it is
/// active. Area adds a trigger box to it, and Zone adds a script to such an area, each returning
/// what the caller wires next. Level builds what every level shares: GameMaster with its HUD, the
/// ground, the camera and the player. Level1 adds its own objects on top, then the fader. Scripts
/// are linked through the fields set here, or by the names and tags given to Make, which
/// Get&lt;T&gt; and FindWithTag look up.
/// </summary>
public static class Scenes
{
    /// <summary>The build settings: 0 is the menu, 1 is level 1.</summary>
    public static void Register()
    {
        SceneManager.Register(0, "Menu", Menu);
        // Level1 returns its GameMaster, so it is wrapped in a lambda to fit the Action that
        // Register takes; Menu returns nothing and is passed directly.
        SceneManager.Register(1, "Level1", () => Level1());
    }

    public static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", bool active = true)
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.position = new Vector3(x, y, 0);
        made.SetActive(active);
        return made;
    }

    /// <summary>An object with a 1x1 trigger collider.</summary>
    public static GameObject Area(string name, float x, float y = 0, string tag = "Untagged", bool active = true)
    {
        var area = Make(name, x, y, tag, active);
        // Because it is a trigger, any contact with this box is reported as OnTrigger messages
        // rather than OnCollision ones, even when the other collider is solid.
        area.AddComponent<BoxCollider2D>().isTrigger = true;
        return area;
    }

    /// <summary>
    /// The area is always active and sits at height 0 unless y is given. The new script is returned
    /// so the caller can fill its fields, as Level1 does with the carer and the switches.
    /// </summary>
    public static T Zone<T>(string name, float x, float y = 0, string tag = "Untagged") where T : Component, new() =>
        Area(name, x, y, tag).AddComponent<T>();

    /// <summary>
    /// Finds the object by the name passed to Make, so callers can reach a built script, for
    /// example Get&lt;Player&gt;("Player").
    /// </summary>
    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// HUD parts are root objects at the origin, untagged and active; they reach the scripts only
    /// through the fields they are assigned to.
    /// </summary>
    static Text Label(string name) => Make(name).AddComponent<Text>();
    static Image Icon(string name) => Make(name).AddComponent<Image>();
    static Sprite Art(string name) => new Sprite { name = name };

    /// <summary>
    /// Scene 0 holds only the fader and an object carrying the exit script.
    /// </summary>
    public static void Menu()
    {
        Fader();
        Make("Exit").AddComponent<exit>();
    }

    /// <summary>The "UI" object that fades the screen and loads scenes.</summary>
    public static LoadScene Fader()
    {
        var ui = Make("UI");
        // The image starts opaque black, with alpha 1.
        ui.AddComponent<Image>().color = new Color(0, 0, 0, 1);
        ui.AddComponent<Fading>();
        return ui.AddComponent<LoadScene>();
    }

    /// <summary>What every level holds: GameMaster with its HUD, the sign, ground, camera and player.</summary>
    public static GameMaster Level(int level)
    {
        var hub = Make("GameMaster", tag: "GameMaster");
        hub.AddComponent<AudioSource>();
        var master = hub.AddComponent<GameMaster>();
        master.Level = level;
        master.ScoreText = Label("Score");
        master.InfoTextObj = Label("InfoText");
        master.ToolTipObj = Label("ToolTip");
        master.end_score_text = Label("EndScore");
        master.end_score_text2 = Label("EndScore2");
        master.end_score_text3 = Label("EndScore3");
        master.timer = Label("Timer");
        master.timer2 = Label("Timer2");
        master.timer3 = Label("Timer3");
        // Range(0, 11) gives 0 to 10, so the array holds eleven sprites, heart0 to heart10, each
        // at the index of its number.
        master.HeartSprites = Enumerable.Range(0, 11).Select(i => Art("heart" + i)).ToArray();
        master.HeartsUI = Icon("Hearts");
        // The Key icon carries KeyUI with its on and off sprites, and GameMaster gets the icon's
        // object, not the KeyUI.
        var key = Icon("Key").gameObject.AddComponent<KeyUI>();
        key.KeyOn = Art("keyOn");
        key.KeyOff = Art("keyOff");
        master.Key = key.gameObject;
        master.PauzeButton = Make("PauseButton");
        // These tags differ in case from the object names and are kept as written.
        master.LeftAnalog = Make("LeftAnalog", tag: "leftAnalog");
        master.RightAnalog = Make("RightAnalog", tag: "rightAnalog");
        Make("Sign", tag: "textMash").AddComponent<TextMesh>();
        // A trigger box centred at (0, -1), 2000 wide and 1.2 high, so it covers x from -1000 to
        // 1000 and y from -1.6 to -0.4.
        var ground = Make("Ground", 0, -1, "Ground").AddComponent<BoxCollider2D>();
        ground.isTrigger = true;
        ground.size = new Vector2(2000, 1.2f);
        // The camera sits at z -10, with x bounds that match the ground's width.
        var camera = Make("Main Camera", 0, 0, "MainCamera").AddComponent<CameraFollow>();
        camera.transform.position = new Vector3(0, 0, -10);
        camera.Xmin = -1000;
        camera.Xmax = 1000;
        camera.Ymin = -100;
        camera.Ymax = 100;
        // The player is built last, so Level1 can already find it by its Player tag.
        Player();
        return master;
    }

    public static Player Player()
    {
        var body = Make("Player", tag: "Player");
        var umbrella = Make("Umbrella", tag: "Umbrella");
        // The umbrella is a child of the player, 1.96 to the right of it and 3.14 below it, and
        // moves with it.
        umbrella.transform.parent = body.transform;
        umbrella.transform.localPosition = new Vector3(1.96f, -3.14f, 0);
        umbrella.AddComponent<CircleCollider2D>().isTrigger = true;
        // Made first, so its Update reads the umbrella cooldown before Player's Update starts it.
        umbrella.AddComponent<Umbrella>();
        // The umbrella's collider also finds this body as its parent's, so the player's own
        // colliders never report contacts with the umbrella.
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<BoxCollider2D>();
        body.AddComponent<Animator>();
        body.AddComponent<SpriteRenderer>();
        var player = body.AddComponent<Player>();
        body.AddComponent<GroundCheck>();
        body.AddComponent<PlayerPushPull>();
        // Each ability gets an icon and a timer label, with an on and an off sprite set below.
        player.ImageUmbrela = Icon("UmbrellaIcon");
        player.ImageMask = Icon("MaskIcon");
        player.ImageAction = Icon("ActionIcon");
        player.ImageJump = Icon("JumpIcon");
        player.UmbrelaTimer = Label("UmbrellaTimer");
        player.MaskTimer = Label("MaskTimer");
        player.ActionTimer = Label("ActionTimer");
        player.JumpTimer = Label("JumpTimer");
        player.ImageUmbrelaActiveSprite = Art("umbrellaOn");
        player.ImageUmbrelaOffSprite = Art("umbrellaOff");
        player.ImageMaskActiveSprite = Art("maskOn");
        player.ImageMaskOffSprite = Art("maskOff");
        player.ImageActionActiveSprite = Art("actionOn");
        player.ImageActionOffSprite = Art("actionOff");
        player.ImageJumpActiveSprite = Art("jumpOn");
        player.ImageJumpOffSprite = Art("jumpOff");
        player.JumpSound = new AudioClip { name = "jump" };
        return player;
    }

    /// <summary>Level 1: coin, caretaker, levers, platform, umbrella machine, grandma, key lock and roofs.</summary>
    public static GameMaster Level1()
    {
        // Level runs first, so the player exists for the FindWithTag call below.
        var master = Level(1);
        Zone<Coin>("Coin", 5, tag: "Coin");
        var carer = Zone<StreetCarer>("StreetCarer", 10, tag: "Streetcarer");
        carer.Player = GameObject.FindWithTag("Player");
        // These objects are all made inactive; the carer holds them in its fields.
        carer.FirstCameraTrigger = Make("FirstCameraTrigger", active: false);
        carer.SecondCameraTrigger = Make("SecondCameraTrigger", active: false);
        carer.ThirdCameraTrigger = Make("ThirdCameraTrigger", active: false);
        // Unlike the other carer objects, this one has a trigger box, at x 62.
        carer.roofSpawnStopTrigger = Area("RoofSpawnStop", 62, tag: "roofSpawnerStop", active: false);
        carer.CameraTriggerToEnableFirstPart = Make("CameraTriggerToEnableFirstPart", active: false);
        carer.GrandmaTrigger = Make("GrandmaTrigger", active: false);
        // Four switches at x 20, 22, 24 and 26 (20 + 2 × i).
        var switches = Enumerable.Range(0, 4).Select(i => Zone<Switch>("Switch" + i, 20 + 2 * i)).ToArray();
        for (var i = 0; i < 4; i++)
        {
            // Each switch's switchPostion is its index, 0 to 3.
            switches[i].switchPostion = i;
            switches[i].gameObject.AddComponent<Animator>();
        }
        var main = Zone<MainSwitch>("MainSwitch", 30);
        main.gameObject.AddComponent<Animator>();
        // The main switch at x 30 is given all four switch objects and, below, the platform at
        // (32, 2).
        main.SwitchCollidersToDestory = switches.Select(s => s.gameObject).ToArray();
        main.PlatformToActive = Make("Platform", 32, 2);
        main.PlatformToActive.AddComponent<Animator>();
        var stand = Make("UmbrellaMachine", 40);
        stand.AddComponent<SpriteRenderer>();
        var machine = stand.AddComponent<Machine>();
        machine.ItemName = "Umbrela";
        machine.stateOnSprite = Art("machineOn");
        var slot = stand.AddComponent<BoxCollider2D>();
        slot.isTrigger = true;
        // The machine's trigger box starts disabled, so no contact with it is reported until
        // something enables it.
        slot.enabled = false;
        carer.UmbrelaMachine = stand;
        // Grandma at x 70 has a body, so her trigger box can meet the bodiless Finish area at x 60
        // and her Target at x 80.
        var grandma = Make("Grandma", 70, 0, "Grandma");
        grandma.AddComponent<Rigidbody2D>();
        grandma.AddComponent<BoxCollider2D>().isTrigger = true;
        grandma.AddComponent<Animator>();
        grandma.AddComponent<SpriteRenderer>();
        grandma.AddComponent<GrandmaBehavior>().Target = Area("Target", 80, tag: "Target").transform;
        Area("Finish", 60, tag: "Finish");
        carer.Grandma = grandma;
        var keyLock = Zone<KeyLock>("KeyLock", 90, tag: "keyLock");
        keyLock.gameObject.AddComponent<Animator>();
        // The key lock at x 90 holds the end panel, which is made inactive.
        keyLock._Panel = Make("EndPanel", active: false);
        // The roof is made inactive and serves as the template for the spawner at (65, 10) below.
        var roof = Area("Roof", 0, tag: "Roof", active: false);
        roof.AddComponent<Rigidbody2D>();
        roof.AddComponent<Animator>();
        roof.AddComponent<RoofDestroy>();
        Make("RoofSpawner", 65, 10, "roofSpawner").AddComponent<roofSpawner>().RoofPrefab = roof;
        Fader();
        return master;
    }
}

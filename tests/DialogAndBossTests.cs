/*
 * Checks dialogue cutscenes, the camera, level 2 and 3 interactions and the boss fight. Each test
 * builds a level with Scenes.Level, then adds and wires up only the objects the script under test
 * references. It steps one frame so every script starts, then drives the player by teleporting
 * with WalkTo, tapping keys and letting seconds pass. The assertions read GameMaster texts and
 * flags, animator booleans, active states and scales. The helper Next advances a dialogue the way
 * each platform does: the Space key on desktop, the btnDialog button on mobile.
 */
using System.Collections.Generic;
using Boss;
using Communication;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>Dialogues, camera, levels 2-3 and the boss.</summary>
public class DialogAndBossTests : GameTest
{
    /// <summary>
    /// Two messages; each Audio value must match the name of one clip in the cutscene's AudioFiles.
    /// The test expects the first speaker to be shown as "Babcia" and the second under its own
    /// name.
    /// </summary>
    const string Conversation = "<Dialog>"
        + "<Message><FromWhom>Grandma</FromWhom><Body>Hi</Body><Audio>hi</Audio></Message>"
        + "<Message><FromWhom>Stranger</FromWhom><Body>Who?</Body><Audio>who</Audio></Message></Dialog>";

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void CutscenePlaysItsDialogueThenGivesControlBack(bool mobileSewage)
    {
        // The Android run takes the mobile path with the "sewage" conversation. Only in that run
        // does the test expect the joystick hidden during the cutscene and the ladder blocker
        // destroyed at its end.
        if (mobileSewage) Application.platform = RuntimePlatform.Android;
        var master = Scenes.Level(1);
        var grandma = Scenes.Make("Grandma", 20, 0, "Grandma");
        var stranger = Scenes.Make("Stranger", 25, 0, "Stranger");
        var blocker = Scenes.Make("LadderBlocker", 40, 0, "ladderBlocker");
        var box = Scenes.Make("DialogBox").AddComponent<MessageBox>();
        box.Box = Scenes.Make("Box");
        // Placed at (3, 3) so the mobile run can check the joystick comes back to the same spot.
        var stick = Scenes.Make("Joystick", 3, 3).AddComponent<Joystick>();
        var scene = Scenes.Zone<CameraTrigger>("Cutscene", 10);
        scene.StartTarget = GameObject.FindWithTag("Player");
        scene.NewCameraTarget = Scenes.Make("Square", 15);
        scene.Joystick = stick.gameObject;
        scene.ElementsToHIde = new GameObject[0];
        scene.MessageBox = box;
        scene.AudioFiles = new List<AudioClip> { new AudioClip { name = "hi" }, new AudioClip { name = "who" } };
        scene.ConversationName = mobileSewage ? "sewage" : "intro";
        scene.giveKeyAfterDialog = true;
        scene.DialogButton = Scenes.Make("DialogButton", active: false);
        scene.xmlContent = Conversation;
        // One frame lets every script start before the player moves.
        Engine.Step(1);
        // Pushes the stick right. The mobile run later expects the horizontal axis to read 0 once
        // control returns.
        stick.UpdateVirtualAxes(new Vector3(1, 0, 0));
        var camera = GameObject.FindWithTag("MainCamera").GetComponent<CameraFollow>();
        var voice = master.GetComponent<AudioSource>();

        WalkTo(10);
        Assert.True(scene.DialogButton.activeSelf);
        // While the cutscene holds control, jumping is off: tapping Up leaves the vertical
        // velocity as it was and the jump timer text empty.
        Assert.False(Player.CanJump);
        var fall = Player.GetComponent<Rigidbody2D>().velocity.y;
        Tap(KeyCode.UpArrow);
        Assert.Equal(fall, Player.GetComponent<Rigidbody2D>().velocity.y);
        Assert.Equal("", Player.JumpTimer.text);
        Assert.Same(scene.NewCameraTarget.transform, camera.Target);
        // On mobile the horizontal axis is unregistered, the left analog is scaled to zero and the
        // joystick is inactive; on desktop all three stay as they were.
        Assert.Equal(mobileSewage, !CrossPlatformInputManager.HasAxis("Horizontal"));
        Assert.Equal(mobileSewage, master.LeftAnalog.transform.localScale == Vector3.zero && !stick.gameObject.activeSelf);
        // Just over two seconds in, the test expects the first message, the grandma as camera
        // target, her clip and the box at full scale.
        Seconds(2.1f);
        Assert.Equal("Babcia: Hi \n", master.InfoText);
        Assert.Same(grandma.transform, camera.Target);
        Assert.Equal("hi", voice.clip.name);
        Assert.Equal(Vector3.one, box.Box.transform.localScale);
        Next(mobileSewage);
        Assert.Equal("Stranger: Who? \n", master.InfoText);
        Assert.Same(stranger.transform, camera.Target);
        Assert.Equal("who", voice.clip.name);
        // After the last message the clip is cleared, and 0.6 seconds later the cutscene has
        // closed.
        Next(mobileSewage);
        Assert.Null(voice.clip);
        Seconds(0.6f);

        Assert.Equal("", master.InfoText);
        Assert.Equal(Vector3.zero, box.Box.transform.localScale);
        Assert.Same(Player.transform, camera.Target);
        Assert.True(Player.CanJump);
        // The key is given because giveKeyAfterDialog is set, and the trigger object itself is
        // gone by now.
        Assert.True(master.hasKey);
        Assert.False(scene.DialogButton.activeSelf);
        Assert.True(scene == null);
        Assert.Equal(mobileSewage, blocker == null);
        // The remaining checks cover only what the mobile path restores: the axis registered again
        // at 0, the joystick back at (3, 3) and both analog scales.
        if (!mobileSewage) return;
        Assert.True(CrossPlatformInputManager.HasAxis("Horizontal"));
        Assert.Equal(0, CrossPlatformInputManager.GetAxis("Horizontal"));
        Assert.True(stick.gameObject.activeSelf);
        Assert.Equal(new Vector3(3, 3, 0), stick.transform.position);
        Assert.Equal(Vector3.one, master.LeftAnalog.transform.localScale);
        Assert.Equal(new Vector3(0.2f, 0.2f, 0.3f), master.RightAnalog.transform.localScale);
    }

    /// <summary>
    /// On mobile the button is pressed and two frames run, the same length as a Tap on desktop.
    /// </summary>
    static void Next(bool mobile)
    {
        if (!mobile) Tap(KeyCode.Space);
        else
        {
            CrossPlatformInputManager.SetButtonDown("btnDialog");
            Engine.Step(2);
        }
    }

    /// <summary>
    /// Player at x 50 with Xmax 10 puts the camera at x 10, and Ymin 0 keeps it at y 0, at depth
    /// -10. Holding Down inside the CameraY zone gives the camera the zone's Ymax of -5, pulling it
    /// to y -5. One frame of Up is expected to restore Ymax 100 and Ymin 0, values the test itself
    /// never sets.
    /// </summary>
    [Fact]
    public void CameraFollowsWithinItsBoundsAndCameraYZonesChangeThem()
    {
        Scenes.Level(1);
        var camera = GameObject.FindWithTag("MainCamera").GetComponent<CameraFollow>();
        camera.Xmax = 10;
        camera.Ymin = 0;
        var zone = Scenes.Zone<CameraY>("CameraZone", 50);
        zone.Ymin = -20;
        zone.Ymax = -5;
        Engine.Step(1);
        WalkTo(50);
        Seconds(5);
        Assert.Equal(10, camera.transform.position.x, 2);
        Assert.Equal(0, camera.transform.position.y, 2);
        Assert.Equal(-10, camera.transform.position.z);
        Input.Press(KeyCode.DownArrow);
        Seconds(5);
        Assert.Equal(-5, camera.Ymax);
        Assert.Equal(-5, camera.transform.position.y, 2);
        Input.Release(KeyCode.DownArrow);
        Input.Press(KeyCode.UpArrow);
        Engine.Step(1);
        Assert.Equal(100, camera.Ymax);
        Assert.Equal(0, camera.Ymin);

        var marker = Scenes.Make("Marker", 5, 3);
        var before = camera.transform.position;
        // MoveToTarget changes the target and moves the camera at once, without a frame being
        // stepped.
        camera.MoveToTarget(marker.transform);
        Assert.Same(marker.transform, camera.Target);
        Assert.NotEqual(before, camera.transform.position);
    }

    [Fact]
    public void CrowdOpensItsCutsceneOnRelease()
    {
        var master = Scenes.Level(1);
        var crowd = Scenes.Zone<Crowd>("Crowd", 10);
        crowd.textToolTip = "Tłum";
        crowd.CameraTriggerToActive = Scenes.Make("CrowdScene", active: false);
        Engine.Step(1);
        WalkTo(10);
        Assert.Equal("Tłum", master.ToolTipText);
        // Pressing E alone does not open the cutscene. Only the Action button going up, set
        // directly here, activates it.
        Input.Press(KeyCode.E);
        Engine.Step(1);
        Assert.False(crowd.CameraTriggerToActive.activeSelf);
        CrossPlatformInputManager.SetButtonUp("Action");
        Engine.Step(1);
        Assert.True(crowd.CameraTriggerToActive.activeSelf);
        WalkTo(0);
        Assert.Equal("", master.ToolTipText);
    }

    /// <summary>
    /// Without the key the tooltip explains what is needed and E leaves the animator's Open flag
    /// off. With the key, one frame changes the tooltip, and then E opens the hatch, activates the
    /// sewer, destroys the blocking box and the hatch, uses up the key and clears the tooltip.
    /// </summary>
    [Fact]
    public void HatchOpensOnlyWithTheKey()
    {
        var master = Scenes.Level(2);
        var hatch = Scenes.Zone<Hatch>("Hatch", 10);
        var animator = hatch.gameObject.AddComponent<Animator>();
        hatch.blockBox = Scenes.Make("HatchBlock");
        hatch.gameObjectToActive = new[] { Scenes.Make("Sewer", active: false) };
        Engine.Step(1);
        WalkTo(10);
        Assert.Equal("Żeby otworzyć klapę potrzbujesz klucz.", master.ToolTipText);
        Tap(KeyCode.E);
        Assert.False(animator.GetBool("Open"));
        master.hasKey = true;
        Engine.Step(1);
        Assert.Equal("Wciśnij przycisk akcji, żeby otworzyć właz.", master.ToolTipText);
        // Kept in a local so its destruction can be checked together with the hatch's.
        var block = hatch.blockBox;
        Tap(KeyCode.E);
        Assert.True(animator.GetBool("Open"));
        Assert.True(hatch.gameObjectToActive[0].activeSelf);
        Assert.True(block == null && hatch == null);
        Assert.False(master.hasKey);
        Assert.Equal("", master.ToolTipText);
    }

    /// <summary>
    /// E does nothing until canFinishLevel is set. Then it fills the tower, switches the lever,
    /// shows the end panel, sets end and saves level 3 under the key "lvl".
    /// </summary>
    [Fact]
    public void WaterTowerEndsLevelTwoAndSavesLevelThree()
    {
        var master = Scenes.Level(2);
        var lever = Scenes.Zone<SwitchOnWaterTower>("TowerSwitch", 10);
        lever.gameObject.AddComponent<Animator>();
        lever.WaterTower = Scenes.Make("WaterTower");
        var tower = lever.WaterTower.AddComponent<Animator>();
        lever.Panel = Scenes.Make("EndPanel", active: false);
        Engine.Step(1);
        WalkTo(10);
        Tap(KeyCode.E);
        Assert.False(lever.Panel.activeSelf);
        master.canFinishLevel = true;
        Tap(KeyCode.E);
        Assert.True(tower.GetBool("FillWater"));
        Assert.True(lever.GetComponent<Animator>().GetBool("switchOn"));
        Assert.True(lever.Panel.activeSelf && master.end);
        Assert.Equal(3, PlayerPrefs.GetInt("lvl"));
    }

    [Fact]
    public void DestroyingTheObjectEndsTheGame()
    {
        var master = Scenes.Level(3);
        var ending = Scenes.Make("LastObstacle").AddComponent<endGameOnDestory>();
        ending.Panel = Scenes.Make("EndPanel", active: false);
        Engine.Step(1);
        master.SetToolTipText("tip");
        // The ending runs from the destruction itself: one frame later the tooltip is cleared, the
        // panel is shown and end is set.
        GameObject.Destroy(ending.gameObject);
        Engine.Step(1);
        Assert.Equal("", master.ToolTipText);
        Assert.True(ending.Panel.activeSelf && master.end);
    }

    [Fact]
    public void BossFightFromTheGateToTheKill()
    {
        // A fixed seed makes the boss's random attack sequence repeat in every run.
        Random.InitState(7);
        var master = Scenes.Level(3);
        Scenes.Make("Poison", tag: "Poison").AddComponent<ParticleSystem>();
        // The roof template is inactive, so tag searches do not find it.
        Scenes.Make("RoofSpawner", 200, 20, "roofSpawner").AddComponent<roofSpawner>().RoofPrefab = Scenes.Make("Roof", active: false);
        var leftover = Scenes.Make("Scaffold", 150, 0, "deleteAfterBoss");
        var body = Scenes.Make("Boss", 60, 10, "Boss");
        // Starts at scale 4. After the hits of the attack loop the test expects its x scale
        // between 2 and 3.9.
        body.transform.localScale = new Vector3(4, 4, 1);
        var animator = body.AddComponent<Animator>();
        var boss = body.AddComponent<Boss.Boss>();
        boss.MaxCount = 24;
        boss.ToxicColoud = Scenes.Make("ToxicCloud");
        var toxic = boss.ToxicColoud.AddComponent<BoxCollider2D>();
        boss.CamerToSwitchOff = Scenes.Make("BossCamera");
        boss.CamerTriggerEndBoss = Scenes.Make("EndBossScene", active: false);
        boss.CameraTriggerEndGame = Scenes.Make("EndGameScene", active: false);
        boss.StartCollider = Scenes.Make("StartCollider");
        var attack = body.AddComponent<BossMovingAttack>();
        attack.Player = GameObject.FindWithTag("Player");
        attack.UpPoint = Scenes.Make("UpPoint", 60, 10).transform;
        attack.RightPoint = Scenes.Make("RightPoint", 90, 3).transform;
        attack.YMin = 2;
        var move = body.AddComponent<ObjectMove>();
        move.EndMarker = Scenes.Make("BossMarker").transform;
        move.SmoothTime = 0.1f;

        var gateway = Scenes.Zone<closeGate>("BossGate", 40);
        gateway.StartCollider = boss.StartCollider;
        gateway.GateBlockToShow = Scenes.Make("GateBlock", active: false);
        gateway.Boss = body;
        gateway.NewCamera = Scenes.Make("NewCamera", active: false);
        var lever = Scenes.Zone<Switch>("BossLever", 45).gameObject.AddComponent<BossLever>();
        lever.gameObject.AddComponent<Animator>();
        lever.Boss = body;
        lever.RoofToDestroy = Scenes.Make("BossRoof");
        lever.RoofToDestroy.AddComponent<BoxCollider2D>();
        lever.LadderToMove = Scenes.Make("Ladder", 50);
        var ladder = lever.LadderToMove.AddComponent<ObjectMove>();
        ladder.StartMarker = ladder.transform;
        ladder.EndMarker = Scenes.Make("LadderTop", 50, 5).transform;
        lever.Filtr = Scenes.Make("Chimney");
        var filter = lever.Filtr.AddComponent<Animator>();
        lever.Filtr.AddComponent<chimney>();
        var kill = Scenes.Zone<KillBossByJump>("BossHead", 90, 3);
        kill.Boss = body;
        kill.Player = attack.Player;
        kill.WhereToMovePlayer = Scenes.Make("AfterBoss", 120);
        kill.GameMaster = master.gameObject;
        Engine.Step(1);

        // Entering the gate at x 40 sets the start collider to (2, 4, 1) and shows the gate block
        // and the new camera. About four seconds later the boss's cloud animation is on.
        WalkTo(40);
        Assert.Equal(new Vector3(2, 4, 1), boss.StartCollider.transform.localScale);
        Assert.True(gateway.GateBlockToShow.activeSelf && gateway.NewCamera.activeSelf);
        Seconds(4.1f);
        Assert.True(animator.GetBool("cloud"));
        // The lever moves the boss to stage 2, turns the cloud off, removes the roof's collider,
        // starts the ladder and the chimney filter.
        WalkTo(45);
        Tap(KeyCode.E);
        Assert.Equal(2, boss.StageOfBoss);
        Assert.False(animator.GetBool("cloud"));
        Assert.Null(lever.RoofToDestroy.GetComponent<BoxCollider2D>());
        Assert.True(ladder.CanMove && filter.GetBool("filtr"));
        // Landing on the head at (90, 3) this early gives nothing: partQuest stays 0.
        WalkTo(90, 3);
        Assert.Equal(0, master.partQuest);
        WalkTo(45);

        // Runs until Counter passes MaxCount, with at most 5000 frames. Each flag records that
        // some frame showed a roof attack with Red, a green attack with the toxic collider
        // enabled, or the boss away from (60, 10).
        bool roof = false, green = false, moved = false;
        for (var frame = 0; frame < 5000 && boss.Counter <= boss.MaxCount; frame++)
        {
            Engine.Step(1);
            roof |= master.spawnRoof && animator.GetBool("Red");
            green |= animator.GetBool("Green") && toxic.enabled;
            moved |= body.transform.position != new Vector3(60, 10);
        }
        Assert.True(roof && green && moved);
        Assert.InRange(body.transform.localScale.x, 2, 3.9f);
        // Four more seconds bring the boss to about x 90 and y 0, under the head zone.
        Seconds(4);
        Assert.Equal(90, body.transform.position.x, 1);
        Assert.Equal(0, body.transform.position.y);

        // Found before it is deactivated, since tag searches skip inactive objects. The kill must
        // turn it back on.
        var mainCamera = GameObject.FindWithTag("MainCamera");
        mainCamera.SetActive(false);
        // The kill sets Dead, switches off the toxic collider, the boss camera and roof spawning,
        // and shows both end scenes. It also shrinks the start collider and the leftover scaffold
        // to zero, moves the player to (110, 0, 0) and sets partQuest to 3.
        WalkTo(90, 3);
        Assert.True(animator.GetBool("Dead") && mainCamera.activeSelf);
        Assert.False(toxic.enabled || boss.CamerToSwitchOff.activeSelf || master.spawnRoof);
        Assert.True(boss.CamerTriggerEndBoss.activeSelf && boss.CameraTriggerEndGame.activeSelf);
        Assert.Equal(Vector3.zero, boss.StartCollider.transform.localScale);
        Assert.Equal(Vector3.zero, leftover.transform.localScale);
        Assert.Equal(new Vector3(110, 0, 0), attack.Player.transform.position);
        Assert.Equal(3, master.partQuest);
    }

    /// <summary>
    /// Holding Z with the umbrella allowed keeps hp at 10 on entering the spikes. After Z is
    /// released, leaving to x 0 and walking back makes a fresh entry that costs 1 hp.
    /// </summary>
    [Fact]
    public void BossSpikesHurtUnlessTheUmbrellaIsUp()
    {
        Scenes.Level(3);
        var spikes = Scenes.Zone<BossSpikes>("BossSpikes", 10);
        spikes.Player = GameObject.FindWithTag("Player");
        Engine.Step(1);
        Player.CanUseUmbrela = true;
        Input.Press(KeyCode.Z);
        Engine.Step(1);
        WalkTo(10);
        Assert.Equal(10, Player.hp);
        Input.Release(KeyCode.Z);
        WalkTo(0);
        WalkTo(10);
        Assert.Equal(9, Player.hp);
    }
}

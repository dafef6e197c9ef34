/*
 * Tests level 1 on the example's scene. Most tests take objects from Scenes.Level1 by name with
 * Scenes.Get, and some load scene 1 through the scene manager with Load. Each test moves the
 * player into a script's zone, taps or holds E, and checks quest progress in GameMaster
 * (partQuest, texts, flags) along with animator booleans. Talk and the one-second waits follow the
 * action cooldown, so two actions never fall inside one second.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The level 1 quest, hazards and drops, on the example's level 1.</summary>
public class Level1Tests : GameTest
{
    [Fact]
    public void MainSwitchLowersThePlatformOnlyWithTheCodeMatched()
    {
        var master = Scenes.Level1();
        Engine.Step(1);
        // With only the first lever set in the code, flipping Switch0 alone makes SwitchState
        // match it.
        master.SwitchCode = new[] { true, false, false, false };
        var platform = Scenes.Get<Animator>("Platform");
        WalkTo(30);
        Assert.Equal("Sprawdź ułożenie", master.InfoText);
        // Before the levers match, E at the main switch leaves the platform's goDown off.
        Tap(KeyCode.E);
        Assert.False(platform.GetBool("goDown"));

        var lever = Scenes.Get<Switch>("Switch0");
        WalkTo(20);
        // Lets the one-second cooldown from the tap at the main switch run out before the lever is
        // used.
        Seconds(1);
        Assert.Equal("Użyj `e` w celu interakcji.", master.ToolTipText);
        Input.Press(KeyCode.E);
        // Holding E for 0.3 seconds flips the lever, its animator state and SwitchState[0].
        Seconds(0.3f);
        Input.Release(KeyCode.E);
        Assert.True(lever.state);
        Assert.True(lever.GetComponent<Animator>().GetBool("state"));
        Assert.True(master.SwitchState[0]);

        WalkTo(30);
        Tap(KeyCode.E);
        // With the code matched, the main switch lowers the platform, sets its own state, removes
        // the lever's collider and clears the info text.
        Assert.True(platform.GetBool("goDown"));
        Assert.True(Scenes.Get<Animator>("MainSwitch").GetBool("state"));
        Assert.Null(lever.GetComponent<Collider2D>());
        Assert.Equal("", master.InfoText);
    }

    [Fact]
    public void CaretakerAdvancesEachStepOnlyWhenItsConditionHolds()
    {
        var master = Scenes.Level1();
        Engine.Step(1);
        master.SwitchCode = new[] { true, false, true, false };
        var carer = Scenes.Get<StreetCarer>("StreetCarer");
        var sign = GameObject.FindWithTag("textMash").GetComponent<TextMesh>();
        // Each talk waits out the one-second action cooldown of the one before.
        void Talk()
        {
            Tap(KeyCode.E);
            Seconds(1.1f);
        }
        WalkTo(10);
        Assert.Equal("Porozmawiaj", master.ToolTipText);
        // The first talk needs no condition: partQuest becomes 1, the first camera trigger turns
        // on and the sign shows the lever layout.
        Talk();
        Assert.Equal(1, master.partQuest);
        Assert.True(carer.FirstCameraTrigger.activeSelf);
        Assert.Equal("UŁOŻENIE DŻWIGNI : \n Pierwsza na dół \n Druga do góry \n Trzecia na dół \n Czwarta do góry \n IDŹ W LEWO", sign.text);

        // The second step waits for the levers, so this talk leaves partQuest at 1.
        Talk();
        Assert.Equal(1, master.partQuest);
        // A clone has equal contents but is a different array, so the match has to hold by value.
        master.SwitchState = (bool[])master.SwitchCode.Clone();
        Engine.Step(1);
        Assert.Equal("Mariusz: Ustawiłem dźwignie!", master.ToolTipText);
        Talk();
        Assert.Equal(2, master.partQuest);
        Assert.True(carer.SecondCameraTrigger.activeSelf && carer.CameraTriggerToEnableFirstPart.activeSelf && carer.GrandmaTrigger.activeSelf);
        Assert.Equal("PRZESUŃ SKRZYNIE \n ŻEBY ZNISZCZYĆ \n SZKŁO NA DRODZE", sign.text);

        // The third step needs grandmaIsBySteetCarer, and the fourth needs the player allowed to
        // use the umbrella; until then each talk leaves partQuest as it was.
        Talk();
        Assert.Equal(2, master.partQuest);
        master.grandmaIsBySteetCarer = true;
        Engine.Step(1);
        Assert.Equal("Mariusz: Przyszedłem z babcią.", master.ToolTipText);
        Talk();
        Assert.Equal(3, master.partQuest);
        Assert.True(carer.ThirdCameraTrigger.activeSelf);
        Assert.True(carer.UmbrelaMachine.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal("machineOn", carer.UmbrelaMachine.GetComponent<SpriteRenderer>().sprite.name);

        Talk();
        Assert.Equal(3, master.partQuest);
        Assert.StartsWith("PRZYTRZYMAJ KLAWISZ [Z]", master.ToolTipText);
        Player.CanUseUmbrela = true;
        Talk();
        // The last step lets grandma move, starts roof spawning, turns on the trigger that stops
        // it and changes the sign.
        Assert.Equal(4, master.partQuest);
        Assert.True(carer.Grandma.GetComponent<GrandmaBehavior>().canMove);
        Assert.True(master.spawnRoof);
        Assert.True(carer.roofSpawnStopTrigger.activeSelf);
        Assert.Equal("Pamiętaj o wyborach!", sign.text);

        WalkTo(0);
        Assert.Equal("", master.ToolTipText);
        Assert.Equal("", master.InfoText);
    }

    [Fact]
    public void GrandmaWalksToTheCaretakerThenToTheFinish()
    {
        var master = Load(1);
        var glass = Scenes.Make("GlassBox", 30, 5).AddComponent<Rigidbody2D>();
        // Frozen so the test can see grandma's trigger loosen it to a frozen Y and frozen
        // rotation.
        glass.constraints = RigidbodyConstraints2D.FreezeAll;
        var trigger = Scenes.Zone<GrandmaTrigger>("GrandmaTriggerZone", 15, 5);
        trigger.BoxToDestoryGlass = glass.gameObject;
        Engine.Step(1);
        var grandma = Scenes.Get<GrandmaBehavior>("Grandma");
        // Entering the zone starts grandma walking, and the trigger destroys itself.
        WalkTo(15, 5);
        Assert.True(grandma.isMoving && grandma.canMove);
        Assert.Equal(RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation, glass.constraints);
        Assert.True(trigger == null);
        // Within 3.5 seconds grandma reaches x 79 to 80 by the caretaker, stops and faces right.
        Seconds(3.5f);
        Assert.InRange(grandma.transform.position.x, 79, 80);
        Assert.False(grandma.canMove);
        Assert.True(master.grandmaIsBySteetCarer);
        Assert.True(grandma.goRight);

        // The state callbacks are called directly. They turn grandma's isMoving on and off.
        var walk = new GrandmaWalkBehaviour();
        walk.OnStateEnter(null, new AnimatorStateInfo(), 0);
        Assert.True(grandma.isMoving);
        walk.OnStateExit(null, new AnimatorStateInfo(), 0);
        Assert.False(grandma.isMoving);

        // The stop trigger is switched on before the walk to the finish. After seven seconds the
        // test expects roof spawning off, the level finishable, grandma no longer by the caretaker
        // and the key lock's state set.
        Scenes.Get<StreetCarer>("StreetCarer").roofSpawnStopTrigger.SetActive(true);
        master.spawnRoof = true;
        grandma.goToFinish();
        Seconds(7);
        Assert.InRange(grandma.transform.position.x, 60, 61);
        Assert.False(master.spawnRoof);
        Assert.True(master.canFinishLevel);
        Assert.False(master.grandmaIsBySteetCarer);
        Assert.True(Scenes.Get<Animator>("KeyLock").GetBool("state"));

        // Nine damage leaves 1 hp, so she starts at 10. A tenth of a second later the hit colour
        // is back to white, and one more point destroys her on the next frame.
        grandma.Damage(9);
        Assert.Equal(1, grandma.hp);
        Seconds(0.1f);
        Assert.Equal(Color.white, grandma.GetComponent<SpriteRenderer>().color);
        grandma.Damage(1);
        Engine.Step(1);
        Assert.True(grandma == null);
    }

    [Fact]
    public void GateOpensOnReleaseOnlyWithTheKey()
    {
        var master = Scenes.Level(1);
        var door = Scenes.Zone<gate>("Gate", 10);
        door.gameObject.AddComponent<SpriteRenderer>();
        door.mySprite = new Sprite { name = "open" };
        door.StartCollider = Scenes.Make("StartCollider");
        door.BlockToHide = Scenes.Make("Block");
        door.CameraTriggerToActive = Scenes.Make("GateCamera", active: false);
        Engine.Step(1);
        // The gate's first frame shrinks its start collider to zero.
        Assert.Equal(Vector3.zero, door.StartCollider.transform.localScale);
        WalkTo(10);
        Assert.Equal("Zdobądź klucz żeby otworzyć bramę.", master.ToolTipText);
        // Without the key, E leaves the block shown. With the key, one frame updates the tooltip.
        Tap(KeyCode.E);
        Assert.True(door.BlockToHide.activeSelf);
        master.hasKey = true;
        Engine.Step(1);
        Assert.Equal("Otwórz bramę.", master.ToolTipText);
        // With the key, E hides the block, shows the gate camera, sets partQuest to 2, swaps in
        // mySprite and uses up the key.
        Tap(KeyCode.E);
        Assert.False(door.BlockToHide.activeSelf);
        Assert.True(door.CameraTriggerToActive.activeSelf);
        Assert.Equal(2, master.partQuest);
        Assert.Equal("open", door.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(master.hasKey);
    }

    [Fact]
    public void KeyLockFinishesTheLevelWhenGrandmaIsThere()
    {
        // Scene 4's builder only makes an "EndScreen" object, so finding that object proves the
        // level end loaded scene 4.
        UnityEngine.SceneManagement.SceneManager.Register(4, "SampleScene", () => Scenes.Make("EndScreen"));
        var master = Load(1);
        var keyLock = Scenes.Get<KeyLock>("KeyLock");
        WalkTo(90);
        Assert.True(string.IsNullOrEmpty(master.ToolTipText));
        // At partQuest 4 the lock asks the player to wait for grandma. E does nothing until
        // canFinishLevel is set, and 1.1 seconds pass for the cooldown before the next E.
        master.partQuest = 4;
        Engine.Step(1);
        Assert.Equal("Zaczekaj na babcię i wtedy bedziesz mógł ukończyć poziom", master.ToolTipText);
        Tap(KeyCode.E);
        Assert.False(keyLock._Panel.activeSelf);
        master.canFinishLevel = true;
        Seconds(1.1f);
        Tap(KeyCode.E);
        Assert.NotNull(GameObject.Find("EndScreen"));
        // The GameMaster survives loading the end scene, has end set and has saved level 2.
        Assert.True(master != null && master.end);
        Assert.True(keyLock._Panel.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("lvl"));
    }

    [Fact]
    public void TileFallsForThePlayerAtOnceForGrandmaLaterAndHitsUntilDown()
    {
        Scenes.Level1();
        var group = Scenes.Make("TileGroup", 100, 10);
        var tile = Scenes.Make("Tile", tag: "RoofTile");
        // Parenting keeps the local position, so the tile sits at the group's position.
        tile.transform.parent = group.transform;
        var body = tile.AddComponent<Rigidbody2D>();
        body.gravityScale = 0;
        tile.AddComponent<EdgeCollider2D>().isTrigger = true;
        Scenes.Zone<RoofTile>("Hitbox", 0).transform.parent = tile.transform;
        var trigger = Scenes.Zone<TileTrigger>("TileTrigger", 0, -3);
        trigger.transform.parent = group.transform;
        trigger.fallingSpeed = 1;
        Engine.Step(1);
        // The test expects the trigger at y 5 after its first frame, the height where grandma and
        // the player then stand.
        Assert.Equal(5, trigger.transform.position.y);

        var grandma = GameObject.Find("Grandma");
        grandma.transform.position = new Vector3(100, 5);
        // For grandma the tile falls with a delay: after one second gravity is still 0, and about
        // two seconds in it is 1. For the player it falls within the one frame of WalkTo.
        Seconds(1);
        Assert.Equal(0, body.gravityScale);
        Seconds(1.1f);
        Assert.Equal(1, body.gravityScale);
        grandma.transform.position = new Vector3(200, 0);
        body.gravityScale = 0;
        WalkTo(100, 5);
        Assert.Equal(1, body.gravityScale);

        // A falling tile on the player costs 3 hp, from 10 to 7.
        tile.transform.position = new Vector3(100, 5);
        Engine.Step(1);
        Assert.Equal(7, Player.hp);
        // Below the trigger the tile lands: gravity 0, a static body and a solid collider.
        // Standing there afterwards costs no more hp.
        tile.transform.position = new Vector3(100, -1);
        Engine.Step(1);
        Assert.Equal(0, body.gravityScale);
        Assert.Equal(RigidbodyType2D.Static, body.bodyType);
        Assert.False(tile.GetComponent<EdgeCollider2D>().isTrigger);
        WalkTo(100, -1);
        Assert.Equal(7, Player.hp);
    }

    [Fact]
    public void SpikesHurtPlayerAndGrandmaAndGoUnderAPushable()
    {
        Scenes.Level1();
        var spikes = Scenes.Zone<Spikes>("Spikes", 100);
        Engine.Step(1);
        // Spikes cost the player and grandma 1 hp each. A Pushable body placed on them destroys
        // the spikes within one frame.
        WalkTo(100);
        Assert.Equal(9, Player.hp);
        var grandma = Scenes.Get<GrandmaBehavior>("Grandma");
        grandma.transform.position = new Vector3(100, 0);
        Engine.Step(1);
        Assert.Equal(9, grandma.hp);
        var crate = Scenes.Make("Crate", 100, 0, "Pushable");
        crate.AddComponent<Rigidbody2D>();
        crate.AddComponent<BoxCollider2D>();
        Engine.Step(1);
        Assert.True(spikes == null);
    }

    [Fact]
    public void RoofsSpawnUpToTheMaximumAndGoOnContact()
    {
        var master = Scenes.Level1();
        master.maxCountRoofs = 3;
        Engine.Step(1);
        master.spawnRoof = true;
        // With a maximum of 3, ten seconds of spawning gives exactly 3 roofs, which countRoof also
        // reports.
        Seconds(10);
        var roofs = GameObject.FindGameObjectsWithTag("Roof");
        Assert.Equal(3, roofs.Length);
        Assert.Equal(3, master.countRoof);
        master.spawnRoof = false;

        var roof = roofs[0];
        // At (65, -1) a roof only sets its Destroy flag. Calling RoofDestory removes it a frame
        // later and lowers countRoof to 2.
        roof.transform.position = new Vector3(65, -1);
        Engine.Step(1);
        Assert.True(roof.GetComponent<Animator>().GetBool("Destroy"));
        roof.GetComponent<RoofDestroy>().RoofDestory();
        Engine.Step(1);
        Assert.True(roof == null);
        Assert.Equal(2, master.countRoof);

        // A piece with the Destroy script at the same spot is gone within two frames, and
        // countRoof stays 2.
        var piece = Scenes.Area("Piece", 65, -1);
        piece.AddComponent<Rigidbody2D>();
        piece.AddComponent<Destroy>();
        Engine.Step(2);
        Assert.True(piece == null);
        Assert.Equal(2, master.countRoof);
    }

    [Fact]
    public void DropsFallEveryIntervalGoBelowTheirLineAndStopOnRequest()
    {
        var spawner = Scenes.Make("DropSpawner", 0, 20).AddComponent<DropSpanwer>();
        // The template is inactive, so tag searches skip it and count only spawned drops.
        spawner.Drop = Scenes.Make("Drop", tag: "Drop", active: false);
        spawner.Drop.AddComponent<DropTrigger>().PostionYToDestroy = -5;
        Engine.Step(1);
        // One drop appears in the first frame and another after each interval of Time seconds.
        Assert.Single(GameObject.FindGameObjectsWithTag("Drop"));
        Seconds(spawner.Time);
        var drops = GameObject.FindGameObjectsWithTag("Drop");
        Assert.Equal(2, drops.Length);
        // Below PostionYToDestroy (-6 under -5) a drop is destroyed the next frame. After
        // StopSpawn ten seconds add no more, leaving the one remaining drop.
        drops[0].transform.position = new Vector3(0, -6);
        Engine.Step(1);
        Assert.True(drops[0] == null);
        spawner.StopSpawn();
        Seconds(10);
        Assert.Single(GameObject.FindGameObjectsWithTag("Drop"));
    }
}

/*
 * Drives a simulated engine frame by frame through the GameTest helpers (Load, Seconds, WalkTo,
 * Tap, Engine.Step), then checks menu scene flow, level saving in PlayerPrefs, the level HUD,
 * pickups, the vending machine and player controls against the live scene objects. Each test
 * builds a level with Scenes.Level or Load. Extra objects added with Scenes.Zone, Make or Area are
 * created before the first Engine.Step, so their start-up code runs in that frame. Input comes
 * either from Input.Press/Release on keys or from CrossPlatformInputManager axes, and each axis is
 * set back to 0 so later steps see no input.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>Menu, saving, HUD, pickups, the vending machine and the player.</summary>
public class MenuAndPlayerTests : GameTest
{
    [Fact]
    public void NewGameSavesLevelOneFadesOutThenLoadsIt()
    {
        Load(0);
        var image = Scenes.Get<Image>("UI");
        // The value BeginFade returns is used as the fade length in seconds. Dividing it by
        // Time.deltaTime and truncating gives the number of frames that still lie inside the fade.
        var seconds = Scenes.Get<Fading>("UI").BeginFade(1);
        Scenes.Get<LoadScene>("UI").NewGame();
        Assert.Equal(1, PlayerPrefs.GetInt("lvl"));
        // After those frames scene 0 must still be active with the fade image fully opaque, and
        // two more frames are enough to switch to scene 1.
        Engine.Step((int)(seconds / Time.deltaTime));
        Assert.Equal(0, ActiveScene);
        Assert.Equal(1, image.color.a);
        Engine.Step(2);
        Assert.Equal(1, ActiveScene);
    }

    [Theory]
    [InlineData(3, 3)]
    [InlineData(0, 1)]
    public void ContinueLoadsTheSavedLevelOrLevelOne(int saved, int expected)
    {
        // Scene 3 is registered first so that a saved value of 3 has a scene to load. A saved 0 is
        // expected to fall back to level 1.
        SceneManager.Register(3, "Level3", () => Scenes.Level(3));
        Load(0);
        PlayerPrefs.SetInt("lvl", saved);
        Scenes.Get<LoadScene>("UI").LoadLevel();
        // In these tests, 1.3 seconds of game time is enough for the fade and the scene change to
        // finish.
        Seconds(1.3f);
        Assert.Equal(expected, ActiveScene);
    }

    [Fact]
    public void BackToMenuLoadsSceneZero()
    {
        Load(1);
        Scenes.Get<LoadScene>("UI").LoadMenu();
        Seconds(1.3f);
        Assert.Equal(0, ActiveScene);
    }

    [Fact]
    public void QuitEndsTheFrames()
    {
        Load(0);
        // After Quit, Application.HasQuit is set and the frame counter must not move across the
        // five steps that follow.
        Scenes.Get<exit>("Exit").Quit();
        var frame = Engine.Frame;
        Engine.Step(5);
        Assert.True(Application.HasQuit);
        Assert.Equal(frame, Engine.Frame);
    }

    [Fact]
    public void SavedLevelIsReadByANewRun()
    {
        // Engine.Reset and the re-registration stand for a fresh run, so the level written by
        // SaveGameLvl(2) must survive them for LoadLevel to reach scene 2.
        Save.SaveGame.SaveGameLvl(2);
        Engine.Reset();
        Scenes.Register();
        SceneManager.Register(2, "Level2", () => Scenes.Level(2));
        Load(0);
        Scenes.Get<LoadScene>("UI").LoadLevel();
        Seconds(1.3f);
        Assert.Equal(2, ActiveScene);
    }

    [Theory]
    [InlineData(1, false, "'SPACJA' - przewiń dialog")]
    [InlineData(1, true, "'KLIKNIĘCIE NA EKRAN' - przewiń dialog")]
    [InlineData(2, false, "'KLAWISZ [G]' - maska gazowa")]
    [InlineData(2, true, "'MASKA NA PRAWYM ANALOGU'")]
    public void SignSticksAndLeverCodeFollowLevelAndPlatform(int level, bool mobile, string sign)
    {
        // The fixed seed makes the random lever code repeatable. The platform is set before the
        // level is built so that start-up code sees it.
        Random.InitState(3);
        if (mobile) Application.platform = RuntimePlatform.Android;
        var master = Scenes.Level(level);
        Engine.Step(1);
        Assert.StartsWith(sign, GameObject.FindWithTag("textMash").GetComponent<TextMesh>().text);
        var stick = mobile ? Vector3.one : Vector3.zero;
        Assert.Equal(stick, GameObject.Find("LeftAnalog").transform.localScale);
        Assert.Equal(stick, GameObject.Find("RightAnalog").transform.localScale);
        // Only level 1 is expected to produce a lever code with at least one true entry, and every
        // switch starts off.
        Assert.Equal(level == 1, master.SwitchCode.Contains(true));
        Assert.DoesNotContain(true, master.SwitchState);
    }

    [Fact]
    public void HudShowsHeartsScoreTalliesTextsTimerKeyPauseAndPoison()
    {
        var master = Scenes.Level(3);
        var poison = Scenes.Make("Poison", tag: "Poison").AddComponent<ParticleSystem>();
        Engine.Step(1);
        Player.hp = 7;
        master.score = 4;
        master.end_score = 2;
        master.SetInfoText("info");
        master.SetToolTipText("tip");
        Seconds(2);
        // hp 7 selects the sprite named "heart7". The end score is shown as "2/15" on all three
        // labels.
        Assert.Equal("heart7", master.HeartsUI.sprite.name);
        Assert.Equal("4", master.ScoreText.text);
        Assert.All(new[] { master.end_score_text, master.end_score_text2, master.end_score_text3 }, t => Assert.Equal("2/15", t.text));
        Assert.Equal("info", master.InfoTextObj.text);
        Assert.Equal("tip", master.ToolTipObj.text);
        // The expected 2.02 seconds counts time beyond the two seconds waited here. Formatted,
        // 2.02/60 = 0.0337 gives "0.03 min".
        Assert.Equal((2.02f / 60).ToString("0.00") + " min", master.timer3.text);
        // Once end is set the timer stops, so 60 more seconds leave master.timer showing the same
        // value.
        master.end = true;
        Seconds(60);
        Assert.Equal((2.02f / 60).ToString("0.00") + " min", master.timer.text);

        // The key sprite must change as soon as hasKey is assigned, with no frame stepped.
        master.hasKey = true;
        Assert.Equal("keyOn", Scenes.Get<Image>("Key").sprite.name);
        master.hasKey = false;
        Assert.Equal("keyOff", Scenes.Get<Image>("Key").sprite.name);
        master.ButtonOff();
        Assert.False(master.PauzeButton.activeSelf);
        master.ButtonOn();
        Assert.True(master.PauzeButton.activeSelf);
        // SwitchPoison toggles emission on the particle system that was created with the "Poison"
        // tag.
        master.SwitchPoison(false);
        Assert.False(poison.enableEmission);
        master.SwitchPoison(true);
        Assert.True(poison.enableEmission);
    }

    [Fact]
    public void CheckpointBecomesTheRespawnPoint()
    {
        var master = Scenes.Level(1);
        var point = Scenes.Zone<CheckPoint>("CheckPoint", 10, 2);
        point.gameObject.AddComponent<Animator>();
        Engine.Step(1);
        // Walking into the checkpoint at (10, 2) makes it current, disables its collider so it
        // fires only once, and sets the Animator's Wave flag. Respawn is then expected at (10, 7,
        // 0), five units above it.
        WalkTo(10, 2);
        Assert.Same(point.gameObject, master.CurrentCheckPoint);
        Assert.False(point.GetComponent<Collider2D>().enabled);
        Assert.True(point.GetComponent<Animator>().GetBool("Wave"));
        Assert.Equal(new Vector3(10, 7, 0), master.GetRespawnPosition());
    }

    [Fact]
    public void PlayerPicksUpCoinOthersDoNot()
    {
        var master = Scenes.Level1();
        Engine.Step(1);
        var coin = GameObject.Find("Coin");
        // Moving Grandma onto the coin must not collect it. Only the player's arrival at x 5
        // raises score and end_score to 1 and destroys the coin.
        GameObject.Find("Grandma").transform.position = coin.transform.position;
        Engine.Step(1);
        Assert.Equal(0, master.score);
        WalkTo(5);
        Assert.Equal(1, master.score);
        Assert.Equal(1, master.end_score);
        Assert.True(coin == null);
    }

    [Fact]
    public void TrashScoresUnlessItLandsOnGround()
    {
        var master = Scenes.Level(1);
        // Both pieces of trash must be gone after two steps, but only the one at x 0 scores. The
        // one given a Rigidbody2D at (30, -1) is removed without a point, so the score is 1, not
        // 2.
        var picked = Scenes.Zone<trashDestory>("Trash", 0);
        var fallen = Scenes.Zone<trashDestory>("FallenTrash", 30, -1);
        fallen.gameObject.AddComponent<Rigidbody2D>();
        Engine.Step(2);
        Assert.Equal(1, master.score);
        Assert.Equal(1, master.end_score);
        Assert.True(picked == null && fallen == null);
    }

    [Theory]
    [InlineData("Umbrela", "parasol")]
    [InlineData("OxygenMask", "maska")]
    public void MachineTradesFiveCoinsForItsItem(string item, string word)
    {
        var master = Scenes.Level(1);
        var machine = Scenes.Zone<Machine>("Machine", 10);
        machine.gameObject.AddComponent<SpriteRenderer>();
        machine.ItemName = item;
        machine.stateOnSprite = new Sprite { name = "on" };
        Engine.Step(1);
        // turnOnMachine swaps in stateOnSprite. The SpriteRenderer has to be added first so there
        // is a renderer to receive it.
        machine.turnOnMachine();
        Assert.Equal("on", machine.GetComponent<SpriteRenderer>().sprite.name);
        master.score = 4;
        // With 4 coins the machine only sets the tooltip. With 5 it offers the trade in InfoText,
        // and walking away to x 0 clears that text.
        WalkTo(10);
        Assert.Equal("Nie masz wystarczjącej ilości monet", master.ToolTipText);
        master.score = 5;
        Engine.Step(1);
        Assert.Equal("Wymień 5 monet na " + word, master.InfoText);
        WalkTo(0);
        Assert.Equal("", master.InfoText);
        WalkTo(10);
        // Pressing E spends exactly 5 coins (5 to 0), clears the prompt, removes the machine,
        // unlocks the matching ability and makes its icon opaque (alpha 255).
        Tap(KeyCode.E);
        Assert.Equal(0, master.score);
        Assert.Equal("", master.InfoText);
        Assert.True(machine == null);
        var player = Player;
        Assert.True(item == "Umbrela" ? player.CanUseUmbrela : player.CanUseMask);
        Assert.Equal(255, (item == "Umbrela" ? player.ImageUmbrela : player.ImageMask).color.a);
    }

    [Fact]
    public void PlayerMovesAndJumpsOnlyFromTheGround()
    {
        var master = Scenes.Level(1);
        Engine.Step(1);
        var player = Player;
        var body = player.GetComponent<Rigidbody2D>();
        Assert.True(player.grounded);
        Input.Press(KeyCode.LeftArrow);
        Engine.Step(1);
        // Holding the left arrow sets the horizontal velocity to -15 and mirrors the sprite with
        // localScale.x -1.
        Assert.Equal(-15, body.velocity.x);
        Assert.Equal(-1, player.transform.localScale.x);
        Input.Release(KeyCode.LeftArrow);
        body.velocity = Vector2.zero;
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Engine.Step(1);
        // A horizontal axis of 1 gives a velocity of about 1 after one frame and 3 after five
        // more. The Animator's Speed parameter follows that 3.
        Assert.Equal(1, body.velocity.x, 3);
        Engine.Step(5);
        Assert.Equal(3, body.velocity.x);
        Assert.Equal(3, player.GetComponent<Animator>().GetFloat("Speed"));
        CrossPlatformInputManager.SetAxis("Horizontal", 0);

        Input.Press(KeyCode.UpArrow);
        Engine.Step(2);
        Input.Release(KeyCode.UpArrow);
        // A grounded jump sets the vertical velocity to 40, plays the "jump" clip from the level's
        // AudioSource, lights the jump icon and shows a 0.4 cooldown.
        Assert.Equal(40, body.velocity.y, 3);
        Assert.Equal("jump", master.GetComponent<AudioSource>().clip.name);
        Assert.Equal("jumpOn", player.ImageJump.sprite.name);
        Assert.Equal("0.4", player.JumpTimer.text);

        body.velocity = Vector2.zero;
        // Moving the player to y 5 puts it in the air. A jump pressed there must leave the
        // vertical velocity negative, which shows no extra lift was added.
        WalkTo(0, 5);
        Assert.False(player.GetComponent<Animator>().GetBool("Grounded"));
        Seconds(1);
        Input.Press(KeyCode.UpArrow);
        Engine.Step(2);
        Input.Release(KeyCode.UpArrow);
        Assert.True(body.velocity.y < 0);
        WalkTo(0);
        Assert.True(player.grounded);
        Assert.False(player.GetComponent<Animator>().GetBool("Jump"));
    }

    [Fact]
    public void DamageFlashesAndReloadsTheSceneAtZero()
    {
        Load(1);
        var player = Player;
        // Damage(3) takes hp from 10 to 7 and flashes the sprite blue for up to 0.1 seconds.
        player.Damage(3);
        Assert.Equal(7, player.hp);
        Assert.Equal(Color.blue, player.GetComponent<SpriteRenderer>().color);
        Seconds(0.1f);
        Assert.Equal(Color.white, player.GetComponent<SpriteRenderer>().color);
        // Damage(7) brings hp to 0. Within two frames the player object is destroyed and scene 1
        // reloads with a new player at 10 hp.
        player.Damage(7);
        Engine.Step(2);
        Assert.True(player == null);
        Assert.Equal(10, Player.hp);
        Assert.Equal(1, ActiveScene);
    }

    [Fact]
    public void UmbrellaGoesUpWhileZIsHeld()
    {
        Scenes.Level(1);
        Engine.Step(1);
        var player = Player;
        player.CanUseUmbrela = true;
        // Single() requires the umbrella to be the player's only child transform, and it throws if
        // there is none or more than one.
        var umbrella = player.transform.Cast<Transform>().Single();
        Input.Press(KeyCode.Z);
        Engine.Step(1);
        Assert.True(player.hasUmbrellaUp);
        // While Z is held the umbrella moves to the raised position and becomes a solid collider.
        // Pressing the up arrow then leaves the vertical velocity unchanged, so no jump happens.
        Assert.Equal(new Vector3(4.75f, 5.79f, 0), umbrella.localPosition);
        Assert.False(umbrella.GetComponent<Collider2D>().isTrigger);
        Assert.Equal("umbrellaOn", player.ImageUmbrela.sprite.name);
        Assert.Equal("0.4", player.UmbrelaTimer.text);
        var rise = player.GetComponent<Rigidbody2D>().velocity.y;
        Tap(KeyCode.UpArrow);
        Assert.Equal(rise, player.GetComponent<Rigidbody2D>().velocity.y);
        // Releasing Z returns the umbrella to (1.96, -3.14), makes it a trigger again and switches
        // the icon off.
        Input.Release(KeyCode.Z);
        Engine.Step(1);
        Assert.False(player.hasUmbrellaUp);
        Assert.Equal(new Vector3(1.96f, -3.14f, 0), umbrella.localPosition);
        Assert.True(umbrella.GetComponent<Collider2D>().isTrigger);
        Assert.Equal("umbrellaOff", player.ImageUmbrela.sprite.name);
    }

    [Fact]
    public void ToxicCloudDrainsOxygenUnlessMaskedAndRespawnsWhenEmpty()
    {
        Load(1);
        var player = Player;
        player.CanUseMask = true;
        var cloud = Scenes.Zone<OxygenSlider>("Cloud", 100);
        cloud.DamagePoints = 100;
        cloud.Slider = Scenes.Make("OxygenBar");
        cloud.Slider.transform.localScale = Vector3.zero;
        var slider = cloud.Slider.AddComponent<Slider>();
        Engine.Step(1);
        WalkTo(100);
        Assert.Equal(Vector3.one, cloud.Slider.transform.localScale);
        // Entering the cloud shows the bar and takes one drain at once (2000 - 100 = 1900). The
        // next drain comes between 1.9 and 2.1 seconds later.
        Assert.Equal(1900, slider.value);
        Seconds(1.9f);
        Assert.Equal(1900, slider.value);
        Seconds(0.2f);
        Assert.Equal(1800, slider.value);
        // Holding G puts the mask on, which hides the bar and refills it to 2000. Taking the mask
        // off inside the cloud drains 100 again at once.
        Input.Press(KeyCode.G);
        Engine.Step(2);
        Assert.True(player.hasMask);
        Assert.Equal("maskOn", player.ImageMask.sprite.name);
        Assert.Equal(Vector3.zero, cloud.Slider.transform.localScale);
        Assert.Equal(2000, slider.value);
        Input.Release(KeyCode.G);
        Engine.Step(2);
        Assert.False(player.hasMask);
        Assert.Equal(1900, slider.value);
        Seconds(2.1f);
        Assert.Equal(1800, slider.value);
        // Leaving the cloud hides the bar and refills it.
        WalkTo(0);
        Assert.Equal(Vector3.zero, cloud.Slider.transform.localScale);
        Assert.Equal(2000, slider.value);
        Seconds(1);
        // With 1000 per drain, entry drops the bar to 1000 and the second drain empties it. The
        // player survives 1.5 seconds and is destroyed by 2.1.
        cloud.DamagePoints = 1000;
        WalkTo(100);
        Seconds(1.5f);
        Assert.False(player == null);
        Seconds(0.6f);
        Assert.True(player == null);
    }

    [Fact]
    public void PlayerPushesTheBoxWhichLocksAtItsTarget()
    {
        var master = Scenes.Level(1);
        var box = Scenes.Area("Box", 0, 0.5f, "Pushable");
        var body = box.AddComponent<Rigidbody2D>();
        var blocker = box.AddComponent<boxBlocker>();
        blocker.MinX = -20;
        blocker.MaxX = 20;
        blocker.DesiredXPos = 10;
        blocker.ObjectToActive = Scenes.Make("Glass", active: false);
        box.AddComponent<BoxPull>().canMove = true;
        // PushTo places the box directly and walks the player to half a unit left of it, so the
        // player stands against its side.
        void PushTo(float x)
        {
            box.transform.position = new Vector3(x, 0.5f);
            WalkTo(x - 0.5f);
        }
        Engine.Step(1);
        // While the box is movable only rotation and Y are frozen.
        var free = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY;
        Assert.Equal(free, body.constraints);
        Input.Press(KeyCode.RightArrow);
        Engine.Step(1);
        Assert.True(Player.isPushing);
        Assert.Equal(free, body.constraints);
        PushTo(3);
        Assert.Equal(3, box.transform.position.x);
        Input.Release(KeyCode.RightArrow);
        WalkTo(-5);
        // When no one is pushing, moving the box to 6 is undone within a frame and it is back at
        // the last pushed x of 3.
        box.transform.position = new Vector3(6, 0.5f);
        Engine.Step(1);
        Assert.Equal(3, box.transform.position.x);
        CrossPlatformInputManager.SetAxis("Horizontal", -1);
        // Reaching MinX -20 freezes the box completely, and it stays frozen after the player walks
        // away.
        PushTo(-20);
        Assert.Equal(-20, box.transform.position.x);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.constraints);
        CrossPlatformInputManager.SetAxis("Horizontal", 0);
        WalkTo(0, 5);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.constraints);
        Input.Press(KeyCode.RightArrow);
        // Placing the box at DesiredXPos 10 activates ObjectToActive and lets the level be
        // finished.
        PushTo(10);
        Assert.Equal(10, box.transform.position.x);
        Assert.Equal(RigidbodyConstraints2D.FreezeAll, body.constraints);
        Assert.True(blocker.ObjectToActive.activeSelf);
        Assert.True(master.canFinishLevel);
    }

    [Fact]
    public void WallSlidesThePlayerDown()
    {
        Scenes.Level(1);
        var wall = Scenes.Make("Wall", 5);
        wall.AddComponent<BoxCollider2D>();
        wall.AddComponent<Wall>();
        Engine.Step(1);
        var body = Player.GetComponent<Rigidbody2D>();
        // Touching the wall keeps the horizontal velocity of 2 and replaces the vertical velocity
        // with -1, so (2, 3) becomes (2, -1).
        body.velocity = new Vector2(2, 3);
        WalkTo(5);
        Assert.Equal(new Vector2(2, -1), body.velocity);
    }
}

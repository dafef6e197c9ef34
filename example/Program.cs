// The start: does the host's part that Unity would do. It registers the scenes, runs the engine
// stand-in's frames, moves the player from spot to spot as walking would, presses the keys the
// player would press, and prints what the game shows after each step.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static int Main()
    {
        Scenes.Register();
        SceneManager.LoadSceneAsync(0);
        Engine.Step(2);
        Show("Menu");

        Scenes.Get<LoadScene>("UI").NewGame();
        Engine.Step(70);
        Show("New game: the screen fades out and level 1 loads");

        var master = Scenes.Get<GameMaster>("GameMaster");
        WalkTo("Coin");
        Show("The player picks up the coin");
        WalkTo("StreetCarer");
        Show("At the caretaker");
        Use();
        Show("E: the caretaker tells the lever code");

        for (var i = 0; i < 4; i++)
        {
            WalkTo("Switch" + i);
            if (master.SwitchCode[i]) Use();
        }
        Show("The levers are set to the code");
        WalkTo("MainSwitch");
        Use();
        Show("E at the main switch: the platform goes down = "
             + Scenes.Get<Animator>("Platform").GetBool("goDown"));
        WalkTo("StreetCarer");
        Use();
        Show("E at the caretaker: quest part " + master.partQuest);
        var questMoved = master.partQuest == 2;

        Scenes.Get<LoadScene>("UI").LoadMenu();
        Engine.Step(70);
        Show("Back to the menu");
        Scenes.Get<exit>("Exit").Quit();
        Engine.Step(1);
        Console.WriteLine(Application.HasQuit ? "The exit button quit the game." : "The game did not quit.");
        return Application.HasQuit && questMoved ? 0 : 1;
    }

    static void WalkTo(string spot)
    {
        GameObject.FindWithTag("Player").transform.position = GameObject.Find(spot).transform.position;
        Engine.Step(1);
    }

    static void Use()
    {
        Input.Press(KeyCode.E);
        Engine.Step(1);
        Input.Release(KeyCode.E);
        // Waits out the one-second action cooldown, as a player walking on would.
        Engine.Step(55);
    }

    static void Show(string step)
    {
        Console.WriteLine("== " + step);
        var master = GameObject.FindWithTag("GameMaster")?.GetComponent<GameMaster>();
        if (master != null)
        {
            Console.WriteLine("   score:   " + master.ScoreText.text);
            Console.WriteLine("   tooltip: " + master.ToolTipObj.text);
            Console.WriteLine("   info:    " + master.InfoTextObj.text);
            Console.WriteLine("   sign:    " + GameObject.FindWithTag("textMash").GetComponent<TextMesh>().text.Replace("\n", "|"));
        }
        var scene = SceneManager.GetActiveScene();
        Console.WriteLine("   scene:   " + scene.buildIndex + " " + scene.name);
    }
}

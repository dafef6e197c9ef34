/*
 * Base class for all tests. Its constructor resets the shared engine, deletes the prefs file in
 * the temp folder and registers the example's scenes. The static helpers then move the player, tap
 * keys and let time pass by stepping the engine frame by frame. The engine state and the prefs
 * path are shared statics, so the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a reset engine with the example's scenes and an empty prefs file.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.Path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        File.Delete(PlayerPrefs.Path);
        Scenes.Register();
    }

    protected static GameMaster Load(int index)
    {
        SceneManager.LoadSceneAsync(index);
        // Gives the asynchronous load two frames to take effect; the result is null when no active
        // object is tagged GameMaster.
        Engine.Step(2);
        return GameObject.FindWithTag("GameMaster")?.GetComponent<GameMaster>();
    }

    protected static int ActiveScene => SceneManager.GetActiveScene().buildIndex;
    protected static Player Player => GameObject.FindWithTag("Player").GetComponent<Player>();

    protected static void WalkTo(float x, float y = 0)
    {
        GameObject.FindWithTag("Player").transform.position = new Vector3(x, y, 0);
        Engine.Step(1);
    }

    protected static void Tap(KeyCode key)
    {
        Input.Press(key);
        Engine.Step(1);
        Input.Release(key);
        Engine.Step(1);
    }

    /// <summary>
    /// Rounds the frame count up, so at least the asked time passes; a request shorter than one
    /// frame still runs a whole frame.
    /// </summary>
    protected static void Seconds(float seconds) => Engine.Step((int)Math.Ceiling(seconds / Time.deltaTime));
}

/*
 * Loads scenes by build index behind a fade: LoadLevel resumes the saved "lvl", NewGame resets it
 * to 1, and LoadMenu goes to index 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public void LoadLevel()
    {
        int lvl = PlayerPrefs.GetInt("lvl");
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts at level 1.
        if (lvl <= 0)
            lvl = 1;

        StartCoroutine(LoadAsynchronously(lvl));
    }

    public void LoadMenu()
    {
        StartCoroutine(LoadAsynchronously(0));
    }

    public void NewGame()
    {
        PlayerPrefs.SetInt("lvl", 1);
        PlayerPrefs.Save();
        StartCoroutine(LoadAsynchronously(PlayerPrefs.GetInt("lvl")));
    }

    IEnumerator LoadAsynchronously(int sceneIndex)
    {
        float fadeTime = GameObject.Find("UI").GetComponent<Fading>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadSceneAsync(sceneIndex);
    }
}

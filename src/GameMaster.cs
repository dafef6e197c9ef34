/*
 * Holds the level-wide state that other components read and change: score and collected coins, the
 * key, quest progress, lever codes, item unlocks and the active checkpoint. Start finds the
 * player, the hint text mesh, the roof spawners and the poison particle systems by tag, and writes
 * control hints for levels 1 and 2. Update copies this state into the UI each frame and, when
 * spawnRoof is on, starts the roof-spawn coroutine, while FixedUpdate keeps the level timer until
 * end is set. Hatch, gate, Machine and KeyLock call SetToolTipText and SetInfoText, which only
 * store strings; Update is what shows them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameMaster : MonoBehaviour 
{
    public int score;
    private bool _hasKey;
    private Player _Player;
    private GameObject[] _RoofSpawners;
    public Text ScoreText;
    public Text InfoTextObj;
    public Text ToolTipObj;
    /// <summary>
    /// Set by CheckPoint when the player touches it; GetRespawnPosition reads it, so it must be
    /// assigned, in the scene or by a checkpoint, before a respawn.
    /// </summary>
    public GameObject CurrentCheckPoint;
    public int maxCountCoins = 15;
    public GameObject Key;

    public int Level = 1;
    public bool spawnRoof = false;
    public GameObject LeftAnalog;
    public GameObject RightAnalog;
    TextMesh meshText;

    //Quest
    public int countRoof = 0;
    public int partQuest = 0;
    public bool showCutSceneText = false;
    public bool grandmaIsBySteetCarer = false;
    public bool canFinishLevel = false;
    public int end_score = 0;
    public Text end_score_text;
    public Text timer;

    public Text end_score_text2;
    public Text timer2;

    public Text end_score_text3;
    public Text timer3;
    public bool end = false;
    public GameObject PauzeButton;

    bool _canSpawnRoof = true;
    System.Random _Random = new System.Random();
    public int maxCountRoofs = 20;

    /// <summary>
    /// Level 1 replaces both arrays in Start with those of a fresh LeverTask; CheckSwitchState
    /// compares them index by index.
    /// </summary>
    public bool[] SwitchCode = new bool[4];
    public bool[] SwitchState = new bool[4];

    public Sprite[] HeartSprites;
	public Image HeartsUI;

    float time;

	List<ParticleSystem> _Poisons = new List<ParticleSystem>();

    public string InfoText
    {
        get;
        private set;
    }

    public string ToolTipText
    {
        get;
        private set;
    }

    public List<string> ObjectTagNamesThatCanWalkOnLadder
    {
        get;
        set;
    }

    /// <summary>
    /// The setter also swaps the key icon through KeyUI on the Key object, so assign through this
    /// property rather than _hasKey to keep the icon in step.
    /// </summary>
    public bool hasKey{
        get{
            return _hasKey;
        }
        set{
            _hasKey = value;
            Key.GetComponent<KeyUI>().ChangeKeySprite(_hasKey);
        }
    }

    public void Start()
    {
        // Each FindWithTag result here is used directly, so these tagged objects must exist when
        // the level starts.
        meshText = GameObject.FindWithTag("textMash").GetComponent<TextMesh>();

        _Player = GameObject.FindGameObjectWithTag(Tags.Player.ToString()).GetComponent<Player>();
        end_score = 0;
        spawnRoof = false;
        grandmaIsBySteetCarer = false;
        InfoText = string.Empty;
        if(InfoTextObj == null)
        {
            InfoTextObj = GameObject.FindGameObjectWithTag("InfoText").GetComponent<Text>();
        }

        // On desktop the on-screen analog controls are hidden.
        if (!isMobile())
        {
            HideRightAnalog();
            HideLeftAnalog();
        }

        if (Level == 1)
        {
            string text = string.Empty;
            // Only level 1 sets up the lever quest; other levels keep the four-element arrays from
            // the field initializers.
            SetLeverQuest();
            if(isMobile()) {
                text = "'KLIKNIĘCIE NA EKRAN' - przewiń dialog \n 'LEWY PRZYCISK' - poruszanie się \n 'PRAWY PRZYCISK GÓRA' - skok \n 'PRAWY PRZYCISK DÓŁ' - interakcja \n IDŻ W PRAWO";
            }
            else {
                text = "'SPACJA' - przewiń dialog \n 'STRZAŁKI' - poruszanie się \n 'STRZAŁKA DO GÓRY' - skok \n 'E' - interakcja \n IDŻ W PRAWO";
            }
            setMeshRenderer(text);
        }
        else if (Level == 2)
        {
            string text = string.Empty;
            if(isMobile()) {
                text = "'MASKA NA PRAWYM ANALOGU' \n - maska gazowa \n IDŻ W PRAWO \n W MASCE NIE MOŻNA SKAKAĆ \n ANI PCHAĆ";
            }
            else {
                text = "'KLAWISZ [G]' - maska gazowa \n IDŻ W PRAWO \n W MASCE NIE MOŻNA SKAKAĆ \n ANI PCHAĆ";
            }
            setMeshRenderer(text);
        }

        // Cached once; SpawnRoofInSpawner picks from this array.
        _RoofSpawners = GameObject.FindGameObjectsWithTag("roofSpawner");
        SetLadderWalkableObjects();

		// Getting Poison Systems that will be deactivatet during change state
		// of Oxygen mask usage 
		GameObject[] poisons = GameObject.FindGameObjectsWithTag("Poison");
		foreach(GameObject poison in poisons) 
		{
			ParticleSystem poisonSystem = poison.GetComponent<ParticleSystem>();
			_Poisons.Add(poisonSystem);
		}
    }

    public void Update()
    {
		// HeartSprites is indexed by the player's hp, so it needs one sprite for each hp value
		// from 0 up to the maximum.
		HeartsUI.sprite = HeartSprites[_Player.hp];
        ScoreText.text = string.Empty + score;
        // Levels 1 and 2 refresh two coin-count labels, and level 3 refreshes a third as well;
        // other Level values refresh none. With 7 coins and the default maximum, each label shows
        // "7/15".
        switch (Level)
        {
            case 1:
                end_score_text.text = string.Empty + end_score + "/" + maxCountCoins;
                end_score_text2.text = string.Empty + end_score + "/" + maxCountCoins;
                break;
            
            case 2:
                end_score_text.text = string.Empty + end_score + "/" + maxCountCoins;
                end_score_text2.text = string.Empty + end_score + "/" + maxCountCoins;
                break;

            case 3:
                end_score_text.text = string.Empty + end_score + "/" + maxCountCoins;
                end_score_text2.text = string.Empty + end_score + "/" + maxCountCoins;
                end_score_text3.text = string.Empty + end_score + "/" + maxCountCoins;
                break;

        }
        InfoTextObj.text = InfoText;
        ToolTipObj.text = ToolTipText;
        // _canSpawnRoof is false while a spawn coroutine waits, so at most one runs at a time;
        // countRoof caps the total at maxCountRoofs.
        if (spawnRoof && _canSpawnRoof && countRoof < maxCountRoofs)
        {
            StartCoroutine(SpawnRoofInSpawner());
        }        
    }

    void FixedUpdate()
    {
        if(!end) {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step, so time sums the seconds
            // while the level runs; KeyLock sets end to freeze it.
            time += Time.deltaTime;
        }
        // Each label is optional, but a missing one skips those after it. Minutes are shown to two
        // decimals: 90 seconds gives "1.50 min".
        if(null == timer) {
            return;
        }
        timer.text = string.Empty + (time/60).ToString("0.00") + " min";

        if(null == timer2) {
            return;
        }
        timer2.text = string.Empty + (time/60).ToString("0.00") + " min";

        if(null == timer3) {
            return;
        }
        timer3.text = string.Empty + (time/60).ToString("0.00") + " min";
    }

    public Vector3 GetRespawnPosition()
    {
        // Spawns the player 5 units above the checkpoint, keeping its x and z.
        return new Vector3(CurrentCheckPoint.transform.position.x, CurrentCheckPoint.transform.position.y + 5, CurrentCheckPoint.transform.position.z);
    }

    public void ButtonOn()
    {
        PauzeButton.SetActive(true);
        // Refreshes the first end-score label when the pause button is shown.
        end_score_text.text = end_score + "/" + maxCountCoins;
    }

    public void ButtonOff()
    {
        PauzeButton.SetActive(false);
    }

    public void SetInfoText(string text)
    {
        InfoText = text;
    }

    public void SetToolTipText(string text)
    {
        ToolTipText = text;
    }

    /// <summary>
    /// Color takes 0..1 floats, so 255 is clamped to 1; "off" dims the icon to alpha 60/255.
    /// </summary>
    public void SwitchUmbrella(bool state)
    {
        _Player.CanUseUmbrela = state;
        if(state)
        {
            _Player.ImageUmbrela.color = new Color(255, 255, 255, 255);
        }
        else
        {
            _Player.ImageUmbrela.color = new Color(255, 255, 255, 60f / 255);
        }
    }

    public void SwitchOxygenMask(bool state)
    {
        _Player.CanUseMask = state;
        if(state)
        {
            _Player.ImageMask.color = new Color(255, 255, 255, 255);
        }
        else
        {
            _Player.ImageMask.color = new Color(255, 255, 255, 60f / 255);
        }
    }

    /// <summary>
    /// Returns true only when every lever matches its code bit; the loop runs over SwitchCode's
    /// length and reads SwitchState at the same index. With code {true,false,true,false} and state
    /// {true,false,true,true}, it fails at index 3.
    /// </summary>
    public bool CheckSwitchState()
    {
        for(int i = 0; i < SwitchCode.Length; i++)
        {
            if (SwitchState[i] == SwitchCode[i])
            {
                continue;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    static void HideRightAnalog()
    {
        var rightAnalog = GameObject.FindGameObjectWithTag("rightAnalog");
        // Scaling to zero hides the control while leaving its object active; a missing tag is
        // ignored.
        if (rightAnalog != null)
            rightAnalog.transform.localScale = Vector3.zero;
    }

    static void HideLeftAnalog()
    {
        var leftAnalog = GameObject.FindGameObjectWithTag("leftAnalog");
        if (leftAnalog != null)
            leftAnalog.transform.localScale = Vector3.zero;
    }

    IEnumerator SpawnRoofInSpawner()
    {
        // Cleared first so that Update starts no second coroutine during the wait below.
        _canSpawnRoof = false;
        // About half the calls spawn: an even Random.Next() spawns, and an odd one only waits.
        bool canSpawn = _Random.Next() % 2 == 0;
        if (canSpawn)
        {
            countRoof++;
            // Next(n) gives 0 to n-1, so any spawner found in Start can be chosen.
            int randomIndex = _Random.Next(_RoofSpawners.Length);
            _RoofSpawners[randomIndex].GetComponent<roofSpawner>().SpawnRoofPrefab();
        }
        // The 0.2 second wait sets the pace, at most five tries per second.
        yield return new WaitForSeconds(0.2f);
        _canSpawnRoof = true;
    }

    private void SetLeverQuest()
    {
        var leverTask = new Quest.Level1.LeverTask();
        SwitchCode = leverTask.SwitchCode;
        SwitchState = leverTask.SwitchState;
    }
	
    private void SetLadderWalkableObjects()
    {
        var list = new List<string>();
        list.Add(Tags.Player.ToString());
        // Only objects tagged Player are listed as able to use ladders.
        ObjectTagNamesThatCanWalkOnLadder = list;
    }

	public void SwitchPoison(bool state)
	{
		foreach(var poison in _Poisons) 
		{
			// Turns emission on or off for every poison system gathered in Start; particles
			// already emitted are not removed.
			poison.enableEmission = state;
		}
	}
    public void FinishLevel()
    {
        if(canFinishLevel)
        {
            // Loads SampleScene on top of the current scene instead of replacing it, and only once
            // canFinishLevel is set.
            SceneManager.LoadScene("SampleScene", LoadSceneMode.Additive);
        }
    }
    public void setMeshRenderer(string text)
    {
        meshText.text = text;
    }
    public bool isMobile()
    {
        // Android and iOS count as mobile; this chooses touch or keyboard hint text and whether
        // the analog controls stay visible.
        return Application.platform == RuntimePlatform.Android
            || Application.platform == RuntimePlatform.IPhonePlayer;
    }
}

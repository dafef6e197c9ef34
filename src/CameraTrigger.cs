/*
 * Runs a dialog cutscene when the player enters this trigger. It can swap the camera's Y limits,
 * freezes the player's horizontal movement and hides mobile controls. It then steps through a
 * MessagePrinter built from the xmlContent XML, moving the camera to each message's speaker and
 * waiting for Space or the dialog button between lines. Afterwards it restores the limits,
 * controls and constraints, can give the key, and destroys itself so the cutscene plays once. A
 * clip plays only when the current message names the clip first in AudioFiles, which is then
 * removed, so clips must be listed in dialog order.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.CrossPlatformInput;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Communication;

//Class for starting camera cutscene
public class CameraTrigger : MonoBehaviour
{

    public GameObject StartTarget;
    public GameObject NewCameraTarget;
    public GameObject Joystick;
    public GameObject[] ElementsToHIde;
    public float SmoothTime = 2;
    /// <summary>
    /// If either Y field is −1, the camera keeps its current Y limits during the cutscene.
    /// </summary>
    public float YminToChange = -1;
    public float YmaxToChange = -1;
    public MessageBox MessageBox;
    public List<AudioClip> AudioFiles;
    public string ConversationName;
    public bool giveKeyAfterDialog;

    private CameraFollow _cameraScript;
    private GameMaster _gameMaster;
    /// <summary>
    /// The camera's SmoothTime from Start, used while following speakers and when returning to
    /// StartTarget.
    /// </summary>
    private float _defaultSmoothTime;
    private Vector3 _rightAnalogScale;
    private float YminDefault;
    private float YmaxDefault;
    private int counterFirstDialog = 0;
    private GameObject _Player;
    private GameObject ladderBlocker;
    public GameObject DialogButton;

    public string xmlContent;

    private XDocument XDocument;
    private AudioSource _source;

    public void Start()
    {
        _cameraScript = GameObject.FindWithTag("MainCamera").GetComponent<CameraFollow>();
        _defaultSmoothTime = _cameraScript.SmoothTime;
        _gameMaster = GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>();
        _Player = GameObject.FindWithTag("Player");
        // ladderBlocker exists only for the sewage conversation. It is active during the dialog
        // and destroyed afterwards.
        if (ConversationName == "sewage")
        {
            ladderBlocker = GameObject.FindWithTag("ladderBlocker");
        }
        // Parsed once in Start, and each cutscene builds a new MessagePrinter over it.
        XDocument = XDocument.Parse(xmlContent);
        _source = _gameMaster.GetComponent<AudioSource>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.CompareTag("Player"))
        {
            return;
        }
        DialogButton.SetActive(true);
        StartCoroutine(CutSceneStart());
    }

    private IEnumerator CutSceneStart()
    {
        // The current limits are saved before any change so they can be put back after the dialog.
        YmaxDefault = _cameraScript.Ymax;
        YminDefault = _cameraScript.Ymin;
        var printer = new MessagePrinter(XDocument);
        if (YminToChange != -1 && YmaxToChange != -1)
        {
            _cameraScript.Ymax = YmaxToChange;
            _cameraScript.Ymin = YminToChange;
        }

        InitializeCutscene();
        yield return new WaitForSeconds(2);

        while (printer.IsDialogActive())
        {
            MessageBox.Show();
            // The speaker name from the message is used as a tag, so each speaker needs a scene
            // object with that tag.
            MoveCameraToTarget(GameObject.FindWithTag(printer.SayFromWhom()).transform, _defaultSmoothTime);
            printer.PrintMessage();
            PlayAudioFile(printer);
            counterFirstDialog++;

            // Waits for the player to confirm before stopping the audio and removing the message
            // from the queue.
            yield return StartCoroutine(WaitForUserAction(KeyCode.Space, "btnDialog"));
            StopPlayingFile(printer);
            printer.RemoveFirstMessageFromQueue();
        }
        counterFirstDialog = 0;
        _cameraScript.Ymax = YmaxDefault;
        _cameraScript.Ymin = YminDefault;
        yield return new WaitForSeconds(0.5f);
        RestoreGameplay();
        Destroy(gameObject);
    }

    void PlayAudioFile(MessagePrinter printer)
    {
        if (AudioFiles == null || AudioFiles.Count <= 0 ||
            printer.SayAudioFile() != AudioFiles.First().name) return;
        _source.PlayOneShot(AudioFiles.First());
    }

    void StopPlayingFile(MessagePrinter printer)
    {
        if (AudioFiles == null || AudioFiles.Count <= 0 ||
            printer.SayAudioFile() != AudioFiles.First().name) return;
        _source.Stop();
        AudioFiles.Remove(AudioFiles.First());
    }

    /// <summary>
    /// Yields before the first check, so the press that ended the previous wait cannot end this
    /// one. On Android and iOS the named cross-platform button also counts.
    /// </summary>
    static IEnumerator WaitForUserAction(KeyCode keyCode, string button)
    {
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            do
            {
                yield return null;
            } while (!Input.GetKeyDown(keyCode) && !CrossPlatformInputManager.GetButtonDown(button));
        }
        else
        {
            do
            {
                yield return null;
            } while (!Input.GetKeyDown(keyCode));
        }
       
    }

    /// <summary>
    /// On mobile, hides the joystick, clears its virtual axes and shrinks both analogs to zero
    /// scale. On other platforms it does nothing.
    /// </summary>
    void DisableAnalogs()
    {
        if (!IsMobile())
        {
            return;
        }
        Joystick.SetActive(false);
        Joystick.GetComponent<Joystick>().DeleteVirutalAxes();
        _gameMaster.LeftAnalog.transform.localScale = Vector3.zero;
        _rightAnalogScale = _gameMaster.RightAnalog.transform.localScale;
        _gameMaster.RightAnalog.transform.localScale = Vector3.zero;
    }

    void EnableAnalogs()
    {
        if (!IsMobile())
        {
            return;
        }
        Joystick.SetActive(true);
        Joystick.GetComponent<Joystick>().UpdateVirtualAxes(Vector3.zero);
        _gameMaster.LeftAnalog.transform.localScale = new Vector3(1f, 1f, 1f);
        // Moves the joystick back to its start position so no offset remains from before the
        // cutscene.
        Joystick.transform.position = Joystick.GetComponent<Joystick>().m_StartPos;
        _gameMaster.RightAnalog.transform.localScale = new Vector3(0.2f, 0.2f, 0.3f);
    }

    void MoveCameraToTarget(Transform target, float smoothTime)
    {
        _cameraScript.SmoothTime = smoothTime;
        _cameraScript.MoveToTarget(target);
    }

    void ToggleElements(bool trigger)
    {
        foreach (var element in ElementsToHIde)
        {
            element.SetActive(trigger);
        }
    }

    void ResetVelocities()
    {
        StartTarget.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
        StartTarget.GetComponent<Rigidbody2D>().angularVelocity = 0;
    }

    void InitializeCutscene()
    {
        _Player.GetComponent<Player>().CanJump = false;

        if (ConversationName == "sewage")
        {
            ladderBlocker.SetActive(true);
        }
        _gameMaster.showCutSceneText = true;
        // Freezing only X leaves vertical movement and rotation free during the dialog.
        StartTarget.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
        DisableAnalogs();
        ToggleElements(true);
        MoveCameraToTarget(NewCameraTarget.transform, SmoothTime);
    }

    void RestoreGameplay()
    {
        DialogButton.SetActive(false);
        _gameMaster.SetInfoText(string.Empty);
        MessageBox.Hide();
        MoveCameraToTarget(StartTarget.transform, _defaultSmoothTime);
        EnableAnalogs();
        // Zeroes the velocities so no motion from before the cutscene carries over.
        ResetVelocities();
        ToggleElements(false);
        // Setting None and then FreezeRotation leaves rotation as the only frozen axis.
        StartTarget.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        StartTarget.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        _gameMaster.showCutSceneText = false;
        _Player.GetComponent<Player>().CanJump = true;
        if (ConversationName == "sewage")
        {
            Destroy(ladderBlocker);
        }
        if (giveKeyAfterDialog)
        {
            _gameMaster.hasKey = true;
        }
    }

    bool IsMobile()
    {
        return Application.platform == RuntimePlatform.Android ||
		Application.platform == RuntimePlatform.IPhonePlayer;
    }

}

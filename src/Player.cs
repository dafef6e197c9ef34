/*
 * Controls the player character from keyboard and cross-platform input through a Rigidbody2D.
 * Update latches the jump press, opens and closes the umbrella and the oxygen mask, drives the
 * animator and counts down the cooldown timers. FixedUpdate applies movement, uses the latched
 * jump, adds extra gravity in the air and sets isLanding. Umbrella, mask and jump each need
 * grounded, a public field this class only reads, and each one is blocked by the others. Damage
 * flashes the sprite blue and reloads the scene at zero hp.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public class Player : MonoBehaviour, ICharacter
{
    public string Name { get; set; }
    public bool grounded;
    public bool hasUmbrellaUp;
    public bool isLanding;
    public bool isPushing;
    public bool isOnLadder;
    public bool hasMask;
    public bool isOnTopLadder;
    public bool CanUseUmbrela;
    public bool CanUseMask;
    public Image ImageUmbrela;
    public Sprite ImageUmbrelaActiveSprite;
    public Sprite ImageUmbrelaOffSprite;
    public Text UmbrelaTimer;
    public Image ImageMask;
    public Sprite ImageMaskActiveSprite;
    public Sprite ImageMaskOffSprite;
    public Text MaskTimer;
    public Image ImageAction;
    public Sprite ImageActionActiveSprite;
    public Sprite ImageActionOffSprite;
    public Text ActionTimer;

    public Image ImageJump;
    public Sprite ImageJumpActiveSprite;
    public Sprite ImageJumpOffSprite;
    public Text JumpTimer;

    public AudioClip JumpSound;

    public int hp = 10;
    public float maxSpeed = 3f;
    public float speed = 50f;
    public float jumpPower = 30f;
    public float bonusGravitation = 15.8f;
    public bool CanJump = true;

    private bool _isMoveSoundPlaying;
    private float _timerJump;
    private bool _jumpPressed;
    /// <summary>
    /// Public so another script can start TimerAction; StreetCarer sets it to 1 s on each action
    /// press.
    /// </summary>
    public float TimerAction;
    public float TimerUmbrella;
    private float _timerMask;
    private float _cooldown;

    private const int GROUND_LAYER_INDEX = 0;
    private const int AIR_LAYER_INDEX = 1;

    private Rigidbody2D _R2D;
    private Animator _Animator;
    private GameMaster _GameMaster;
    private SpriteRenderer _Renderer;

    void Start()
    {
        Name = "Player";
        _R2D = gameObject.GetComponent<Rigidbody2D>();
        _Animator = gameObject.GetComponent<Animator>();
        _GameMaster = GameObject.FindGameObjectWithTag(Tags.GameMaster.ToString()).GetComponent<GameMaster>();
        _Renderer = GetComponent<SpriteRenderer>();
        // One 0.4 s cooldown is shared by jump, umbrella and mask.
        _cooldown = .4f;

        // Only non-mobile builds replace the inspector tuning; on mobile the serialized values
        // stay.
        if (!_GameMaster.isMobile())
        {
            speed = 50f;
            jumpPower = 2000f;
            bonusGravitation = 30f;
        }
    }

    void Update()
    {
        SetAnimatorParameters();

        // Kept until the next physics step, which may not run on the frame of the press.
        if (Input.GetKeyDown(KeyCode.UpArrow) || CrossPlatformInputManager.GetButtonDown("Jump"))
        {
            _jumpPressed = true;
        }

        // Opening also needs the umbrella cooldown at zero, and no jump press or held up arrow on
        // this frame. This keeps an umbrella press from landing on the same frame as a jump.
        if (CanIUseUmbrella() && TimerUmbrella == 0f && !CrossPlatformInputManager.GetButtonDown("Jump") && !Input.GetKey(KeyCode.UpArrow))
        {
            if (CrossPlatformInputManager.GetButtonDown("Umbrela") || Input.GetKeyDown(KeyCode.Z))
            {
                UseUmbrela(true);
                ImageUmbrela.sprite = ImageUmbrelaActiveSprite;
                TimerUmbrella = _cooldown;
            }
        }

        // A release while airborne or with the mask on is ignored, so the umbrella stays up until
        // a later release on the ground or a jump.
        if (CanIUseUmbrella() == true)
        {
            if (Input.GetKeyUp(KeyCode.Z) || CrossPlatformInputManager.GetButtonUp("Umbrela"))
            {
                ImageUmbrela.sprite = ImageUmbrelaOffSprite;
                UseUmbrela(false);
            }
        }

        // The mask follows the same rules, using key G and excluded by the umbrella instead of the
        // mask.
        if (CanIUseMask() && _timerMask == 0f && !CrossPlatformInputManager.GetButtonDown("Jump") && !Input.GetKey(KeyCode.UpArrow))
        {
            if (CrossPlatformInputManager.GetButtonDown("Mask") || Input.GetKeyDown(KeyCode.G))
            {
                UseOxygenMask(true);
                ImageMask.sprite = ImageMaskActiveSprite;
                _timerMask = _cooldown;
            }
        }

        if (CanIUseMask())
        {
            if (Input.GetKeyUp(KeyCode.G) || CrossPlatformInputManager.GetButtonUp("Mask"))
            {
                ImageMask.sprite = ImageMaskOffSprite;
                UseOxygenMask(false);
            }
        }

        HandleAnimationLayers();

        SetButtonsUi();
    }

    private bool CanIUseUmbrella()
    {
        return CanUseUmbrela && grounded && !hasMask;
    }

    private bool CanIUseMask()
    {
        return CanUseMask && grounded && !hasUmbrellaUp;
    }

    private bool CanIJump()
    {
        return CanJump && !hasUmbrellaUp && !hasMask && grounded;
    }

    private void SetAnimatorParameters()
    {
        _Animator.SetBool("Grounded", grounded);
        _Animator.SetBool("HasUmbrella", hasUmbrellaUp);
        _Animator.SetBool("Landing", isLanding);
        _Animator.SetBool("Pushing", isPushing);
        _Animator.SetBool("IsOnLadder", isOnLadder);
        // Absolute value, so the animator sees the same speed whichever way the player moves.
        _Animator.SetFloat("Speed", Mathf.Abs(_R2D.velocity.x));
        _Animator.SetBool("HasMask", hasMask);
    }

    void FixedUpdate()
    {
        // The int cast truncates toward zero, so only a full -1 or 1 moves the player; an axis
        // value of 0.7 becomes 0.
        var horizontalInput = (int)CrossPlatformInputManager.GetAxis("Horizontal");
        Move(horizontalInput);

        // A jump needs CanJump (cleared during a cutscene), the ground, no umbrella, no mask, and an
        // expired cooldown.
        if (CanIJump() && _timerJump == 0f)
        {
            if (_jumpPressed)
            {
                Jump(jumpPower);
                ImageJump.sprite = ImageJumpActiveSprite;
                _timerJump = _cooldown;
            }
        }
        // The latch clears every physics step whether or not the jump fired, so a press during
        // cooldown or in mid-air is dropped, not queued.
        _jumpPressed = false;

        // && binds tighter than ||, so releasing the cross-platform jump button resets the icon
        // even when CanJump is false.
        if (CanJump == true && Input.GetKeyUp(KeyCode.UpArrow) || CrossPlatformInputManager.GetButtonUp("Jump"))
        {
            ImageJump.sprite = ImageJumpOffSprite;
        }

        // Extra downward pull while airborne. With bonusGravitation 30 and a 0.02 s fixed step, y
        // velocity drops by 0.6 each step.
        if (!grounded)
        {
            Vector3 v = _R2D.velocity;
            v.y -= bonusGravitation * Time.deltaTime;
            _R2D.velocity = v;
        }

        // Arrow keys set horizontal velocity directly to five times maxSpeed (15 when maxSpeed is
        // 3), after Move's clamp has already run, and flip facing through scale. If both keys are
        // held, left wins because it is applied last.
        if (Input.GetKey(KeyCode.RightArrow))
        {
            _R2D.velocity = new Vector2(maxSpeed * 5f, _R2D.velocity.y);
            transform.localScale = new Vector3(1f, 1f, 1f);
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            _R2D.velocity = new Vector2(-maxSpeed * 5f, _R2D.velocity.y);
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }

        // isLanding is true whenever the body is moving downward, not only just before touching
        // the ground.
        isLanding = _R2D.velocity.y < 0;
    }

    private void UseUmbrela(bool state)
    {
        hasUmbrellaUp = state;
    }

    private void UseOxygenMask(bool state)
    {
        hasMask = state;
    }

    private void Jump(float jumpPower)
    {
        // Plays the sound on the GameMaster's AudioSource, so that object must have one.
        var audioSource = _GameMaster.GetComponent<AudioSource>();
        audioSource.PlayOneShot(JumpSound);
        // A single force impulse rather than a set velocity, so jump height depends on the body's
        // mass and its current vertical speed.
        _R2D.AddForce(Vector2.up * jumpPower);
        // A jump lowers both the umbrella and the mask.
        UseOxygenMask(false);
        UseUmbrela(false);
        _Animator.SetTrigger("Jump");
    }

    private IEnumerator FlashDMG(float time, float intervalTime)
    {
        float elapsedTime = 0;
        var index = 0;
        // Same timing as the grandma's flash: with Damage's values it shows blue once for 0.05 s,
        // then white.
        Color[] colors = { Color.blue, Color.white };

        while (elapsedTime < time)
        {
            _Renderer.color = colors[index % 2];
            elapsedTime += intervalTime;
            index++;
            yield return new WaitForSeconds(intervalTime);
        }
        _Renderer.color = Color.white;
    }

    private void HandleAnimationLayers()
    {
        // Only the air layer's weight changes: 1 while airborne, 0 on the ground.
        if (!grounded)
        {
            _Animator.SetLayerWeight(AIR_LAYER_INDEX, 1f);
        }
        else
        {
            _Animator.SetLayerWeight(AIR_LAYER_INDEX, 0f);
        }
    }

    /// <summary>
    /// Clears a pending Jump trigger and the Landing flag. SetAnimatorParameters rewrites Landing
    /// from isLanding on the next Update.
    /// </summary>
    public void ResetJump()
    {
        _Animator.ResetTrigger("Jump");
        _Animator.SetBool("Landing", false);
    }

    public void Damage(int dmg)
    {
        StartCoroutine(FlashDMG(.02f, .05f));
        hp -= dmg;
        if (hp <= 0)
        {
            Respawn();
        }
    }

    public void Move(int direction)
    {
        // The force pushes every step, and speed is then clamped to ±maxSpeed. For example, with
        // maxSpeed 3, a velocity of 3.4 is cut back to 3.
        _R2D.AddForce(Vector2.right * speed * direction);
        if (_R2D.velocity.x > maxSpeed)
        {
            _R2D.velocity = new Vector2(maxSpeed, _R2D.velocity.y);
        }
        if (_R2D.velocity.x < -maxSpeed)
        {
            _R2D.velocity = new Vector2(-maxSpeed, _R2D.velocity.y);
        }
    }

    public void Respawn()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Runs from Update, so the timers count down in frame time and show one decimal. Once a timer
    /// reaches zero or below, the else branch snaps it to exactly 0. The "== 0f" checks elsewhere
    /// depend on that snap.
    /// </summary>
    private void SetButtonsUi()
    {
        if (CrossPlatformInputManager.GetButtonUp("Action") || Input.GetKeyUp(KeyCode.E))
        {
            ImageAction.sprite = ImageActionOffSprite;
        }

        if (_timerJump > 0f)
        {
            _timerJump -= Time.deltaTime;
            JumpTimer.text = _timerJump.ToString("0.0");
        }
        else
        {
            // The end of the jump cooldown also restores the jump icon.
            _timerJump = 0f;
            JumpTimer.text = string.Empty;
            ImageJump.sprite = ImageJumpOffSprite;
        }

        if (_timerMask > 0f)
        {
            _timerMask -= Time.deltaTime;
            MaskTimer.text = _timerMask.ToString("0.0");
        }
        else
        {
            _timerMask = 0f;
            MaskTimer.text = string.Empty;
        }

        if (TimerAction > 0f)
        {
            TimerAction -= Time.deltaTime;
            ActionTimer.text = TimerAction.ToString("0.0");
        }
        else
        {
            TimerAction = 0f;
            ActionTimer.text = string.Empty;
        }

        if (TimerUmbrella > 0f)
        {
            TimerUmbrella -= Time.deltaTime;
            UmbrelaTimer.text = TimerUmbrella.ToString("0.0");
        }
        else
        {
            TimerUmbrella = 0f;
            UmbrelaTimer.text = string.Empty;
        }
    }
}

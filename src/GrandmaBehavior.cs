/*
 * Moves a grandma character left or right each frame while isMoving and canMove are set and
 * arrivedToTarget is false. Trigger zones drive her route. A "Target" zone reverses her direction,
 * and one reached while heading left also stops her and sets the GameMaster's
 * grandmaIsBySteetCarer flag. A "Finish" zone stops her, clears that flag, allows the level to
 * finish and sets the lock's animator state. A "roofSpawnerStop" zone turns off roof spawning.
 * Damage flashes her red and reloads the scene at zero hp. goToFinish makes her walk again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GrandmaBehavior : MonoBehaviour, ICharacter
{
    public string Name { get; set; }
    public Transform Target;
    public float distFromTarget;
    public float speed = 3f;
    public float maxSpeed = 3f;
    public int hp = 10;
    public bool isMoving;
    public bool arrivedToTarget;
    public bool goRight;
    public bool canMove;

    private Animator _Animator;
    private GameMaster _GameMaster;
    private SpriteRenderer _Renderer;
    private const int _RIGHT = 1;
    private const int _LEFT = -1;

    void Start()
    {
        _Animator = GetComponent<Animator>();
        _GameMaster = GameObject.FindGameObjectWithTag(Tags.GameMaster.ToString()).GetComponent<GameMaster>();
        _Renderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Recomputed every frame, even while she stands still, so Target must be assigned.
        distFromTarget = Vector3.Distance(transform.position, Target.position);

        if (isMoving && !arrivedToTarget && canMove)
        {
            _Animator.SetBool("Move", isMoving);
            _Animator.SetBool("CanMove", canMove);
            GoToTarget();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Target")
        {
            // A Target reached while heading left halts her. The direction flips in either case,
            // so her next walk heads right.
            if (goRight == false)
            {
                canMove = false;
                _Animator.SetBool("Move", canMove);
                _Animator.SetBool("CanMove", canMove);
                _GameMaster.grandmaIsBySteetCarer = true;
            }
            goRight = !goRight;
            // Destroys only the Target's collider component, so the same zone cannot trigger her
            // again.
            Destroy(collision);
        }

        if (collision.tag == "Finish")
        {
            canMove = false;
            _Animator.SetBool("Move", canMove);
            _Animator.SetBool("CanMove", canMove);
            _GameMaster.grandmaIsBySteetCarer = false;
            _GameMaster.canFinishLevel = true;
            GameObject.FindWithTag("keyLock").GetComponent<Animator>().SetBool("state", true);
        }

        if (collision.tag == "roofSpawnerStop")
        {
            _GameMaster.spawnRoof = false;
        }
    }

    void GoToTarget()
    {
        // _RIGHT is 1 and _LEFT is -1; Move uses this sign both for facing and for travel.
        var orientationX = goRight ? _RIGHT : _LEFT;
        Move(orientationX);
    }

    private IEnumerator FlashDMG(float time, float intervalTime)
    {
        float elapsedTime = 0;
        var index = 0;
        Color[] colors = { Color.red, Color.white };

        // With Damage's values (0.02 s total, 0.05 s interval), the loop runs once: red for 0.05
        // s, then back to white.
        while (elapsedTime < time)
        {
            _Renderer.color = colors[index % 2];
            elapsedTime += intervalTime;
            index++;
            yield return new WaitForSeconds(intervalTime);
        }
        _Renderer.color = Color.white;
    }

    public void Damage(int dmg)
    {
        StartCoroutine(FlashDMG(.02f, .05f));
        hp -= dmg;
        if (hp <= 0)
        {
            Die();
        }
    }

    public void Die()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Move(int direction)
    {
        // Direction 1 sets scale x to 1 and translates by -speed*deltaTime along local x. At speed
        // 3 and 60 fps, that is 0.05 units per frame toward negative x.
        transform.localScale = new Vector3(direction, 1f, 1f);
        transform.Translate(new Vector3(speed * Time.deltaTime * -direction, 0f));
    }

    public void goToFinish()
    {
        // Sets only the Move animator flag here; Update sets CanMove once the walk starts.
        canMove = true;
        isMoving = true;
        _Animator.SetBool("Move", canMove);
    }
}

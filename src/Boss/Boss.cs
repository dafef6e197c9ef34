/*
 * Runs the boss fight as a coroutine that starts itself again each round. Each round waits a
 * random 0 to 3 seconds, then calls InitiateAttack, which turns off roof spawning and poison and,
 * from stage 2 on, adds one to Counter. It then rolls for one attack. Attacks change GameMaster
 * flags, the toxic cloud's collider and the Animator bools "Red", "Green" and "cloud", while
 * BossMovingAttack performs the jumping attack. Once Counter passes MaxCount the loop stops and a
 * final moving attack runs instead. KillBoss later tears down the fight state and turns the main
 * camera back on.
 */
using System.Collections;
using UnityEngine;

namespace Boss
{
    public class Boss : MonoBehaviour
    {
        public GameObject CamerToSwitchOff;
        public GameObject CamerTriggerEndBoss;
        public GameObject CameraTriggerEndGame;
        public GameObject ToxicColoud;
        public GameObject StartCollider;
        public int StageOfBoss;
        public GameObject Switch;
        GameMaster _gameMaster;
        Animator _animator;
        /// <summary>
        /// Number of counted rounds before the fight ends. With the default 100, Fight keeps
        /// restarting until InitiateAttack raises Counter to 101.
        /// </summary>
        public int MaxCount = 100;
        /// <summary>
        /// Exclusive upper bound for RandomInt, so rolls fall between 0 and 59.
        /// </summary>
        private const int RandomRange = 60;
        public int Counter;
        private bool _isMoving;
        private bool _wasCloud;
        private BossMovingAttack _bossMovingAttack;
        private GameObject _mainCamera;

        public void Start()
        {
            _animator = gameObject.GetComponent<Animator>();
            _bossMovingAttack = GetComponent<BossMovingAttack>();
            // Kept while the camera is active: a tag lookup no longer finds it once it is inactive.
            _mainCamera = GameObject.FindWithTag("MainCamera");
        }

        public void StartFight()
        {
            StartCoroutine(Fight());
        }

        public IEnumerator Fight()
        {
            // Counter stays 0 until stage 2, so every early round waits 4 seconds and calls
            // BeCloud, which sets the cloud animation only the first time.
            if (Counter < 1)
            {
                yield return new WaitForSeconds(4);
                BeCloud();
            }
            yield return new WaitForSeconds(Random.Range(0, 4));
            InitiateAttack();
            // This check runs after InitiateAttack has raised Counter. When it fails, no new Fight
            // is started and the loop ends.
            if (Counter <= MaxCount)
            {
                RandomAttack();
                StartCoroutine(Fight());
            }
            else
            {
                // With Counter above MaxCount, BossMovingAttack.Attack sends the boss to
                // RightPoint instead of toward the player.
                _bossMovingAttack.Attack();
            }
        }

        /// <summary>
        /// Switches from the boss camera back to the main camera cached in Start and plays the
        /// death animation. It also turns off the cloud, poison and roof spawning. StartCollider
        /// and every object tagged deleteAfterBoss are scaled to zero rather than destroyed.
        /// </summary>
        public void KillBoss()
        {
            ToxicColoud.GetComponent<BoxCollider2D>().enabled = false;
            CamerToSwitchOff.SetActive(false);
            _mainCamera.SetActive(true);
            _animator.SetBool("Red", false);
            _animator.SetBool("Green", false);
            _animator.SetBool("Jump", false);
            _animator.SetBool("Dead", true);
            CamerTriggerEndBoss.SetActive(true);
            GetGameMaster().SwitchPoison(false);
            GetGameMaster().spawnRoof = false;
            CameraTriggerEndGame.SetActive(true);
            StartCollider.transform.localScale = Vector3.zero;
            GameObject[] deleteAfterBoss = GameObject.FindGameObjectsWithTag("deleteAfterBoss");
            foreach (GameObject objectToHide in deleteAfterBoss)
            {
                objectToHide.transform.localScale = Vector3.zero;
            }
        }

        public int RandomInt()
        {
            return Random.Range(0, RandomRange);
        }

        /// <summary>
        /// Finds the GameMaster by tag on first use and caches it for later calls.
        /// </summary>
        GameMaster GetGameMaster()
        {
            if (null == _gameMaster)
            {
                _gameMaster = GameObject.FindGameObjectWithTag(Tags.GameMaster.ToString()).GetComponent<GameMaster>();
            }
            return _gameMaster;
        }

        void InitiateAttack()
        {
            // Counter only advances once StageOfBoss is above 1, so the fight cannot reach its end
            // before then.
            if (StageOfBoss > 1)
            {
                Counter ++;
            }
            
            GetGameMaster().spawnRoof = false;
            GetGameMaster().SwitchPoison(false);
        }

        void RandomAttack()
        {
            // The roll happens before the stage check, and below stage 2 no attack is chosen.
            int i = RandomInt();
            if (StageOfBoss < 2)
            {
                return;
            }
            // Clears the previous round's attack state before a new attack is applied.
            NoAttack();
            ScaleBoss();
            // Rolls from 0 to 10 (11 of the 60) mean a pause. Above 10, the roll mod 3 picks the
            // attack: 33 gives roof, 34 moving, 35 green.
            if (i > 10)
            {
                if (i % 3 == 0)
                {
                    RoofAttack();
                }
                else if (i % 3 == 1 && Counter <= MaxCount)
                {
                    MovingAttack();
                }
                else if (i % 3 == 2)
                {
                    GreenAttack();
                }
            }
            else
            {
                NoAttack();
            }
        }

        /// <summary>
        /// Clears Red, Green, Dead and cloud so only the given bool ends up set. Jump is not
        /// touched.
        /// </summary>
        void SetBossAnimState(string state)
        {
            _animator.SetBool("Red", false);
            _animator.SetBool("Green", false);
            _animator.SetBool("Dead", false);
            _animator.SetBool("cloud", false);
            _animator.SetBool(state, true);
        }

        void MovingAttack()
        {
            NoAttack();
            _bossMovingAttack.Attack();
        }

        void GreenAttack()
        {
            GetGameMaster().SwitchPoison(true);
            SetBossAnimState("Green");
            ToxicColoud.GetComponent<BoxCollider2D>().enabled = true;
        }

        void RoofAttack()
        {
            ToxicColoud.GetComponent<BoxCollider2D>().enabled = false;
            GetGameMaster().spawnRoof = true;
            SetBossAnimState("Red");
        }

        void NoAttack()
        {
            ToxicColoud.GetComponent<BoxCollider2D>().enabled = false;
            _animator.SetBool("Red", false);
            _animator.SetBool("Green", false);
            _animator.SetBool("cloud", false);
            _gameMaster.spawnRoof = false;
            GetGameMaster().SwitchPoison(false);
        }

        void ScaleBoss()
        {
            // Shrinks the boss linearly from scale 4 as Counter rises. With MaxCount 100 the limit
            // is 100/2 − 10 = 40, so Counter 20 gives 4 − 0.8 = 3.2, and the last change is at
            // Counter 39, giving about 2.44.
            if (Counter < MaxCount / 2 - 10)
            {
                float newScale = 4 - Counter / (float) MaxCount * 4;
                gameObject.transform.localScale = new Vector3(newScale, newScale);
            }
        }

        void BeCloud()
        {
            if (_wasCloud)
            {
                return;
            }
            _animator.SetBool("cloud", true);
            _wasCloud = true;
        }
    }
}

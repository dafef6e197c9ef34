/*
 * Moves the boss to stage 2 on the first frame its Switch reports on. It clears the cloud
 * animation, removes the roof's collider and lets the ladder and filter objects start moving. The
 * stage check makes this happen only once.
 */
using UnityEngine;

namespace Boss
{
    public class BossLever:MonoBehaviour
    {
        public GameObject Boss;
        public GameObject RoofToDestroy;
        public GameObject LadderToMove;
        public GameObject Filtr;
        Boss _bossScript;
        Switch _switch;
        private Animator _animator;

        void Start()
        {
            _bossScript = Boss.GetComponent<Boss>();
            _switch = GetComponent<Switch>();
            _animator = Boss.GetComponent<Animator>();
        }

        void Update()
        {
            if (_bossScript.StageOfBoss >=2 || !_switch.state)
            {
                return;
            }
            _animator.SetBool("cloud", false);
            _bossScript.StageOfBoss = 2;
            Destroy(RoofToDestroy.GetComponent<BoxCollider2D>());
            LadderToMove.GetComponent<ObjectMove>().CanMove = true;
            Filtr.GetComponent<chimney>().CanMove = true;
        }
    }
}

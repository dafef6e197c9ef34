using UnityEngine;

/// <summary>
/// Flags the Grandma-tagged object as moving for as long as this animator state is active.
/// </summary>
public class GrandmaWalkBehaviour : StateMachineBehaviour{
    public GrandmaBehavior Grandma;

    void OnEnable(){
        Grandma = GameObject.FindWithTag("Grandma").GetComponent<GrandmaBehavior> ();
    }
	// OnStateEnter is called before OnStateEnter is called on any state inside this state machine
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		// Looked up again on each entry, so an object tagged Grandma must exist then or this
		// throws.
		Grandma = GameObject.FindWithTag("Grandma").GetComponent<GrandmaBehavior>();
		Grandma.isMoving = true;
	}

	// OnStateExit is called before OnStateExit is called on any state inside this state machine
	override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
		Grandma.isMoving = false;
	}
}

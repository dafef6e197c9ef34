/*
 * Moves the camera smoothly toward Target each physics step. The target position is clamped to the
 * Xmin–Xmax and Ymin–Ymax limits, and the camera keeps its own z. When Target is unset, the object
 * tagged Player is used.
 */
using UnityEngine;
using Camera;

public class CameraFollow : MonoBehaviour {

	public Transform Target;
	public float Ymin;
	public float Ymax;
	public float Xmin;
	public float Xmax;

	//For cutscenes
	public Vector3 Velocity = Vector3.zero;
	public float SmoothTime = 0.5f;
    
    /// <summary>
    /// Sets the new target and runs one follow step right away instead of waiting for the next
    /// physics step.
    /// </summary>
    public void MoveToTarget(Transform target)
    {
        AssignTarget(target);
        FixedUpdate();
    }

    void AssignTarget(Transform target)
    {
        Target = target;
    }

    void FixedUpdate(){
        var player = GameObject.FindGameObjectWithTag("Player");
        var camera = new Following2DCamera(new XCoordsStruct(Xmax, Xmin), new YCoordsStruct(Ymax, Ymin));
		if (!Target && player){
			AssignTarget(player.transform);
		}
        if (!Target)
        {
            return;
        }
        Vector3 targetPos = Target.position;
		targetPos = camera.UpdateTargetPos(targetPos);
		targetPos.z = this.transform.position.z;
        this.transform.position = Vector3.SmoothDamp(this.transform.position, targetPos, ref Velocity, SmoothTime);
    }
}

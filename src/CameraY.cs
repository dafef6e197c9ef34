/*
 * While the player stands in this trigger, pushing up (stick or arrow key) restores the camera Y
 * limits captured at Start. Pushing down switches them to this trigger's Ymin and Ymax. Up wins if
 * both are pressed.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CameraY : MonoBehaviour {

    public float Ymin;
    public float Ymax;
    CameraFollow _CameraFollow;
    float YminDefault;
    float YmaxDefault;
    void Start () {
        _CameraFollow = GameObject.FindWithTag("MainCamera").GetComponent<CameraFollow>();
        YminDefault = _CameraFollow.Ymin;
        YmaxDefault = _CameraFollow.Ymax;
    }
	 void OnTriggerStay2D(Collider2D collision) {
		if (collision.tag == "Player"){
		 	float vAxis = CrossPlatformInputManager.GetAxis("Vertical");
			if (vAxis > 0 || Input.GetKey("up"))
			{
				_CameraFollow.Ymax = YmaxDefault;
				_CameraFollow.Ymin = YminDefault;
			}else
			if (vAxis < 0 || Input.GetKey("down"))
			{
				_CameraFollow.Ymax = Ymax;
				_CameraFollow.Ymin = Ymin;
			}
		}
	}
}

/*
 * Keeps a pushable box from drifting sideways: while canMove is set, its x follows the box only
 * during a push and is pinned to the last pushed x otherwise.
 */
using UnityEngine;

public class BoxPull : MonoBehaviour {
    public bool beingPushed;
    public bool canMove;

    private float _xPos;

    // Use this for initialization
    void Start () {
        _xPos = transform.position.x;
	}
	
	// Update is called once per frame
	void Update () {
		if(canMove)
        {
            if (beingPushed)
            {
                _xPos = transform.position.x;
            }
            else
            {
                transform.position = new Vector3(_xPos, transform.position.y);
            }
        }
	}
}

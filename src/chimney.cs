using UnityEngine;

/// <summary>
/// Once CanMove is set, "filtr" stays true; nothing here clears it.
/// </summary>
public class chimney : MonoBehaviour {
	public bool CanMove;
	Animator _anim;

	// Use this for initialization
	public void Start () {
		_anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	public void Update () {
		if (!CanMove) {
			return;
		}

		_anim.SetBool ("filtr", true);
	}
}

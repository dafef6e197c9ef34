/*
 * When it touches ground, the player, the grandma or the umbrella, it sets the Animator's Destroy
 * bool instead of removing the object at once. RoofDestory then lowers GameMaster.countRoof by one
 * and destroys the roof.
 */
using UnityEngine;

public class RoofDestroy : MonoBehaviour {

	private GameObject _Roof;
	private Animator _Animator;
    GameMaster _GameMaster;

	void Start () {
		_Roof = this.gameObject;
		_Animator = this.gameObject.GetComponent<Animator>();
        _GameMaster = GameObject.FindWithTag("GameMaster").GetComponent<GameMaster>();
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.tag == Tags.Ground.ToString() || collision.tag == Tags.Player.ToString() || collision.tag == Tags.Grandma.ToString() || collision.tag == Tags.Umbrella.ToString()){
			_Animator.SetBool ("Destroy", true);
		}
	}

    public void RoofDestory(){
        _GameMaster.countRoof --;
        Object.Destroy(_Roof);
    }
}

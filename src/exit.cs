using UnityEngine;

public class exit : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Application.Quit is ignored in the editor and only ends a built player.
	/// </summary>
	public void Quit(){
		Application.Quit();
	}
}

/*
 * Spawns a Drop at this position and repeats every Time seconds, where Time is picked once at
 * random between 0.5 and 4 in Start. StopSpawn ends the loop by stopping all coroutines.
 */
using UnityEngine;
using System.Collections;

public class DropSpanwer : MonoBehaviour {
public GameObject Drop;
public float Time;


	// Use this for initialization
	void Start () {
		Time = Random.Range(0.5f,4f);
		StartCoroutine(SpawnDrop());
	}
	public void StartSpawn()
	{
		StartCoroutine(SpawnDrop());
	}
	public void StopSpawn()
	{
		StopAllCoroutines();
	}
	IEnumerator SpawnDrop(){
Instantiate(Drop,transform.position,transform.rotation);
		yield return new WaitForSeconds(Time);
		StartCoroutine(SpawnDrop());
	}
}

/*
 * Spinning totem pickup; GetPart reports its id and position to the level manager, hides it and
 * plays a sound.
 */
using UnityEngine;

public class Objective : MonoBehaviour {
	public int id;
	public Rigidbody model;

	void Start () {
		model.angularVelocity = new Vector3 (0, 35, 0);
	}
	public void GetPart(){
		
		InGameSceneManager._inGameSceneManager.GetTotemPart (id, transform.position);
		gameObject.SetActive (false);

		SoundManager._soundManager.PlayGetTotemPart ();
	}
}

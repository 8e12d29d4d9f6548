/*
 * Trigger that starts every linked block once, plays the block and button sounds, disables its
 * collider and swaps to the pressed model.
 */
using UnityEngine;

public class WallButton : MonoBehaviour {
	
	public WallBlockEngine[] _blocks;
	public GameObject[] _models;

	void OnTriggerEnter2D(Collider2D other){
        
        for (int i = 0; i < _blocks.Length; i++) {
			_blocks[i].StartMove();
            
        }

        _blocks[0].PlayBlockSound();
        SoundManager._soundManager.PlayWallButton ();
        GetComponent<BoxCollider2D>().enabled = false;
		_models [0].SetActive (false);
		_models [1].SetActive (true);
	}	
}

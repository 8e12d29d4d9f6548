/*
 * Moves a block through its targets in order at vel units per second, then starts the next block,
 * forming a chain.
 */
using UnityEngine;
using System.Collections;

public class WallBlockEngine : MonoBehaviour {

	public float vel;
	public float minDistToTarget;

	public Transform[] targets;
	int currentTarget;
	public Transform _transform;

	bool ended=false;

    public GameObject nextBlock;
    public int dist;

	public void StartMove(){
		StartCoroutine (MoveBlock());
	}

	IEnumerator MoveBlock(){

		while (!ended) {
			_transform.position = Vector3.MoveTowards (_transform.position, targets[currentTarget].position, Time.deltaTime*vel);

			// Arrival is checked in 2D, ignoring z, and needs minDistToTarget above zero to
			// register an exact hit.
			if (Vector2.Distance (_transform.position, targets[currentTarget].position) < minDistToTarget) {
				currentTarget++;

				if (currentTarget >= targets.Length) {
					ended = true;
				}
			}

			yield return null;
		}

        if (nextBlock != null)
        {
            nextBlock.GetComponent<WallBlockEngine>().StartMove();
        }
	}


    public void PlayBlockSound()
    {

        // Integer dist over vel gives the sound delay; e.g. dist 6 at vel 3 gives 2 seconds.
        float initialTime = dist / vel;
        
        StartCoroutine(SoundManager._soundManager.PlayControlledAudio(initialTime, SoundManager._soundManager.wallBlock));
    }
}

/*
 * When any collider enters this trigger, it runs the hunt victory on the character, plays the Open
 * animation and a sound, and completes the level.
 */
using UnityEngine;

public class Bau : MonoBehaviour
{
   void Start () {}

    void OnTriggerEnter2D(Collider2D other){
        Character._character.VictoryHunt();
        gameObject.GetComponent<Animator>().Play("Open");
        SoundManager._soundManager.PlayCompleteHuntlevel();
        ChalengeLevelManager._chalengeLevelManager.CompleteLevel();
    }

}

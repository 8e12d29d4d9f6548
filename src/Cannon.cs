/*
 * Fires pooled bullets forever. After startDelay, each cycle plays the Cannon animation, waits 0.5
 * s, launches the next bullet from the cannon's start position with a fixed velocity, and waits
 * out the rest of delay.
 */
using UnityEngine;
using System.Collections;

public class Cannon : MonoBehaviour
{
    public GameObject[] _bullets;
    public float forceY;
    public float forceX;
    public float startDelay;
    public float delay;
    private int currentBullet;
    private Vector2 initPos;
    private Vector2 vel;
    private Animator _anim;

	// Use this for initialization
	void Awake ()
    {
        initPos = transform.position;
        // The velocity is computed once here, so changing forceX or forceY later has no effect.
        vel = new Vector2(forceX, forceY);
        _anim = GetComponent<Animator>();
    }
    void Start() {
        StartCoroutine(Shot());   
    }

    IEnumerator Shot() {
        yield return new WaitForSeconds(startDelay);
        while (true) {
             _anim.Play("Cannon",0,0);
            yield return new WaitForSeconds(0.5f);
            _bullets[currentBullet].GetComponent<Bullet>().SetBullet(initPos,vel);
            currentBullet++;
            // The shot sound stops once the character has finished, but shooting goes on.
            if (!Character._character.finished) {
                SoundManager._soundManager.PlayCannonShot();
            }
            
            // Round-robin over the pool; with 3 bullets the order is 0, 1, 2, 0.
            if (currentBullet >= _bullets.Length) {
                currentBullet = 0;
            }
            // The full period is delay; for example, delay 2 gives 0.5 s before the shot and 1.5 s
            // after it.
            yield return new WaitForSeconds(delay - 0.5f);
        }
    }
}

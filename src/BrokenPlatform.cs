/*
 * A platform that crumbles once the character stands on it. Collision enter and exit with a
 * Character set isColliding. FixedUpdate starts Destruct when the character is above the platform
 * and not rising. Destruct shows the particles and hides the model 0.65 s later. isDestroying is
 * never cleared, so each platform breaks only once.
 */
using UnityEngine;
using System.Collections;

public class BrokenPlatform : MonoBehaviour
{
    private Transform _transform;
    public GameObject model;
    public GameObject particle;
    private bool isDestroying;
    private bool isColliding;
	// Use this for initialization
	public void Start ()
    {
        _transform = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void FixedUpdate ()
	{
	    if (!isColliding)
	    {
	        return;
	    }
        if (!isDestroying) {
            // The character's y must be more than 0.32 above the platform's origin, so touching it
            // from the side or below does not count.
            if (_transform.position.y + 0.32f < Character._character._transform.position.y) {
                // Velocity at or below 0.05 means the character is standing or falling, not
                // jumping off.
                if (Character._character._rigidbody.velocity.y <= 0.05f) {
                    StartCoroutine(Destruct());
                }
            }
        }

	}

    void OnCollisionEnter2D(Collision2D other) {
        if (other.gameObject.GetComponent<Character>() != null) {
            isColliding = true;
        }
    }

    void OnCollisionExit2D(Collision2D other) {
        if (other.gameObject.GetComponent<Character>() != null) {
            isColliding = false;
        }
    }
    IEnumerator Destruct() {
        isDestroying = true;
        particle.SetActive(true);
        yield return new WaitForSeconds(0.65f);
        model.SetActive(false);
    }
}

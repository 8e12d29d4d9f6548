/*
 * A pushable box that respawns when it is pushed against a wall. The character's trigger enter and
 * exit toggle isPushing. While that flag is set, LateUpdate checks whether the box has stopped
 * moving sideways next to a wall with both bodies vertically at rest, and if so starts Destruct.
 * Destruct plays the particles, parks the box far away for 0.3 s, then returns it to its start
 * position.
 */
using UnityEngine;
using System.Collections;

public class Box : MonoBehaviour
{
    public GameObject box;
    public GameObject _particles;
    private Vector2 initPos;
    public Rigidbody2D _rigid;
    public bool isPushing;
    public bool isDestructing;
    private Transform _transform;
    Vector3 lastPos;
    public LayerMask walls;
    private bool hasWallLeft;
    private bool hasWallRight;
    private Vector3 offSet = new Vector3(0.6f,0,0);

    void Start()
    {
        initPos = box.transform.position;
        _transform = GetComponent<Transform>();
    }

	// Update is called once per frame
	void LateUpdate () {
	    if (!isPushing) {
            return;
        }
        // The box moved less than 0.001 units horizontally since the last pushed frame, so the
        // push is being blocked.
        if (Mathf.Abs(lastPos.x - _transform.position.x) < 0.001f) {
            // Only counts when the box sits above the character's y minus 0.55, so a box well
            // below the character is ignored.
            if (_transform.position.y > Character._character._transform.position.y - 0.55f) {
                // Probes tiny circles 0.6 units to either side of the box for anything on the
                // walls layers.
                hasWallLeft = Physics2D.OverlapCircle(_transform.position + offSet, 0.01f, walls);
                hasWallRight = Physics2D.OverlapCircle(_transform.position - offSet, 0.01f, walls);
                if (hasWallLeft || hasWallRight) {
                    // The isDestructing check stops a second coroutine starting during the 0.3 s
                    // respawn.
                    if (Mathf.Abs (_rigid.velocity.y) < 0.1f && !isDestructing){
                        if (Character._character._rigidbody.velocity.y < 0.1f) {
                            StartCoroutine(Destruct());
                        }
                }
                }
            }
        }

        // lastPos is only updated while pushing, so the first pushed frame compares against the
        // position from the last push.
        lastPos = _transform.position;
    }
    void OnTriggerEnter2D(Collider2D other) {
        if (other.GetComponent<Character>() != null) {
            isPushing = true;
         }
    }
    void OnTriggerExit2D(Collider2D other) {
        if (other.GetComponent<Character>() != null) {
            isPushing = false;
        }
    }
    IEnumerator Destruct() {
        isDestructing = true;
        _particles.SetActive(false);
        _particles.transform.position = box.transform.position;
        _particles.SetActive(true);
        // Parking the box far away lets the particles play where it stood before it respawns at
        // initPos with zero velocity.
        box.transform.position = new Vector3(100,100,100);
        yield return new WaitForSeconds(0.3f);
        box.transform.position = initPos;
        box.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        isDestructing = false;
    }
}

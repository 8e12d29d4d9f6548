/*
 * Fires a pooled set of Bullet objects in turn: after startDelay, every delay seconds the next
 * bullet is launched from the position captured in Awake with velocity (forceX, forceY), wrapping
 * to the first after the last.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Lava : MonoBehaviour
{
    public Bullet[] _bullets;
    public float forceY;
    public float forceX;
    public float startDelay;
    public float delay;

    int currentBullet;
    Vector2 initPos;
    Vector2 vel;

    // Use this for initialization
    void Awake()
    {
        initPos = transform.position;

        vel = new Vector2(forceX, forceY);

    }

    void Start()
    {

        StartCoroutine(Shoot());

    }

    IEnumerator Shoot()
    {
        yield return new WaitForSeconds(startDelay);
        while (true)
        {
            _bullets[currentBullet].SetBullet(initPos, vel);
            currentBullet++;
            if (currentBullet >= _bullets.Length)
                currentBullet = 0;
            yield return new WaitForSeconds(delay);
        }
    }

    private void OnDestroy()
    {
        // Ends the endless firing loop.
        StopAllCoroutines();
    }
}

/*
 * A pooled projectile that is launched by SetBullet and switches itself off when it enters any
 * trigger that has no Character.
 */
using UnityEngine;

public class Bullet : BaseEnemy
{
    public Rigidbody2D _rigid;
    public Transform _transform;

    void Awake()
    {
        _transform = GetComponent<Transform>();
        _rigid = GetComponent<Rigidbody2D>();
    }
    /// <summary>
    /// The position is set before activation so the bullet never shows at its old spot; velocity is
    /// applied once it is active.
    /// </summary>
    public void SetBullet(Vector2 p, Vector2 v) {
        transform.position = p;
        gameObject.SetActive(true);
        _rigid.velocity = v;
    }
    void OnTriggerEnter2D(Collider2D other) {
        if (other.GetComponent<Character>() == null) {
            gameObject.SetActive(false);
        }
    }
}

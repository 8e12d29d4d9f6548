/*
 * Reverses the character whenever any 2D collider enters this trigger.
 */
using UnityEngine;

public class WallChecker : MonoBehaviour
{

    void OnTriggerEnter2D(Collider2D other)
    {
        Character._character.ChangeDirection();
    }
}

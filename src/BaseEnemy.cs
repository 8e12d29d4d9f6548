/*
 * Empty MonoBehaviour that serves as the base class for Bullet.
 */
using UnityEngine;

public class BaseEnemy : MonoBehaviour{}

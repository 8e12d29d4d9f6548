/*
 * Spins the saw's rigidbody about z, raising the angular velocity cap to match.
 */
using UnityEngine;

public class Saw : MonoBehaviour {
	public Rigidbody model;
	void Start () {
		model.maxAngularVelocity =22;
		model.angularVelocity = new Vector3 (0,0,22);
	}
}

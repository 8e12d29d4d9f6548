/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class Marcador : MonoBehaviour {

	void Start () {
	
	}
		

	void Update () {
	
	}
}

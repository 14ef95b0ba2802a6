/*
 * Recycles a ramp: once the main camera is 50 units past it in z, it jumps 300 ahead, to a random
 * whole x from -45 to 44 in play or parked at x -80 in the menu.
 */
using UnityEngine;

public class RampScript : MonoBehaviour
{
	GameObject theCam;
	PlayerScript playerScript;

	// Use this for initialization
	void Start ()
	{
		GameObject playerGO=GameObject.Find ("Player");
		playerScript=(PlayerScript)playerGO.GetComponent("PlayerScript");

		theCam=GameObject.Find("Main Camera");
	}
	
	void FixedUpdate ()
	{
		if(theCam.transform.position.z>transform.position.z+50) {
			if(!playerScript.menuMode)
				transform.position=new Vector3(Random.Range(-45, 45), transform.position.y, transform.position.z+300);
			else
				transform.position=new Vector3(-80, transform.position.y, transform.position.z+300);
		}
	}
}

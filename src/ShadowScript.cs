/*
 * Keeps a shadow under the player each physics step, copying its x and z and pinning its height at
 * 0.1.
 */
using UnityEngine;

public class ShadowScript : MonoBehaviour
{
	GameObject thePlayer;

	// Use this for initialization
	void Start ()
	{
		thePlayer=GameObject.Find ("Player");
	}
	
	void FixedUpdate ()
	{
		transform.position=new Vector3(thePlayer.transform.position.x, 0.1f, thePlayer.transform.position.z);
	}
}

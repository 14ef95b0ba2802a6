/*
 * Moves this object forward along world z by mspeed units every physics step, whatever its
 * rotation.
 */
using UnityEngine;

public class ConstantMovement : MonoBehaviour {
		public float mspeed = 0.2f;  
		// Use this for initialization
		void Start () {
		
		}
	
		void FixedUpdate () {
				Vector3 newpos = transform.position;
				newpos.z += mspeed;
				transform.position = newpos;
		}
}

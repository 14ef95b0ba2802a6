/*
 * Scales a pillar's x and z by one random factor between 0.7 and 5 while keeping y at 1, and
 * destroys the pillar once the main camera has moved 350 units beyond it in z.
 */
using UnityEngine;

public class PillarScript : MonoBehaviour
{
		GameObject theCam;
		
		// Use this for initialization
		void Start()
		{	
				Vector3 iscale = new Vector3(1, 1, 1);
				iscale *= Random.Range(0.7f, 5);
				iscale.y = 1;
				transform.localScale = iscale;
								
				theCam = GameObject.Find("Main Camera");
		}
	
		void FixedUpdate()
		{
				if(theCam.transform.position.z > transform.position.z + 350)
				{
						Destroy(gameObject);
				}
		}
		
}

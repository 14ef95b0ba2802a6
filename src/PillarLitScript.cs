/*
 * Gives a pillar a random width between 0.9 and 1.1 times its base while keeping its height, hides
 * its child named Tube.002, and destroys the pillar once the main camera is 350 units past it in
 * z.
 */
using UnityEngine;

public class PillarLitScript : MonoBehaviour
{
		GameObject theCam;
		
		// Use this for initialization
		void Start()
		{	
				Vector3 iscale = new Vector3(1, 1, 1);
				iscale *= Random.Range(0.9f, 1.1f);
				iscale.y = 1;
				transform.localScale = iscale;
				
				theCam = GameObject.Find("Main Camera");
				Transform tube = transform.Find("Tube.002");
				tube.gameObject.renderer.enabled = false;

		}
	
		void FixedUpdate()
		{
				if(theCam.transform.position.z > transform.position.z + 350)
				{
						Destroy(gameObject);
				}

		}
		
}

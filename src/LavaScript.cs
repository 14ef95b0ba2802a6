/*
 * Starts this object's texture at a random offset, then scrolls it along v each step by 0.01 times
 * the player's timeWarp.
 */
using UnityEngine;

public class LavaScript : MonoBehaviour
{
		PlayerScript playerScript;
		
		// Use this for initialization
		void Start()
		{	
				GameObject theplayer = GameObject.Find("Player");
				playerScript = (PlayerScript)theplayer.GetComponent("PlayerScript");
        
                renderer.material.mainTextureOffset = new Vector2(Random.Range(0f, 1f),Random.Range(0f, 1f)); 

		}
	
		void FixedUpdate()
		{
				// The u offset is set to 0 on every step, which drops the random u chosen in
				// Start.
				renderer.material.mainTextureOffset =  new Vector2(0, renderer.material.mainTextureOffset.y + 0.01f	* playerScript.timeWarp);

		}
		
}

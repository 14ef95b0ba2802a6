/*
 * Keeps this object's camera off while the player is in menu mode and on otherwise, checking every
 * physics step.
 */
using UnityEngine;

public class GuiCamScript : MonoBehaviour
{
		PlayerScript playerScript;
		
		// Use this for initialization
		void Start()
		{	
				
				GameObject theplayer = GameObject.Find("Player");
				playerScript = (PlayerScript)theplayer.GetComponent("PlayerScript");


		}
	
		void FixedUpdate()
		{
				if(playerScript.menuMode)
				{
						camera.enabled = false;
				}else
				{
						camera.enabled = true;
				}

		}
		
}

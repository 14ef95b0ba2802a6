/*
 * Places the camera each physics step from the player's position, either in one of four chase
 * views or, when the player is in menu mode, circling the player. The Tab button cycles the view
 * from 1 to 4 and saves it in PlayerPrefs, so Start restores it on the next run, with 2 as the
 * default.
 */
using UnityEngine;

public class CamScript : MonoBehaviour
{
		private GameObject thePlayer;
		private PlayerScript playerScript; 
		/// <summary>
		/// Set while Tab is up and cleared after a switch, so holding the button advances the view
		/// only once per press.
		/// </summary>
		private bool allowTab;
		private float menuAngle;
		public int camMode = 2;
	  

		void Start()
		{	
				camMode = PlayerPrefs.GetInt("camMode", 2);
				thePlayer = GameObject.Find("Player");
				playerScript = (PlayerScript)thePlayer.GetComponent("PlayerScript");
		}
	
		void FixedUpdate()
		{
				if(Input.GetButton("Tab"))
				{
						if(allowTab)
						{		
								camMode++;
								// After view 4 the cycle wraps back, so 4 becomes 5 and then 1.
								if(camMode > 4)
								{
										camMode = 1;
								}
								PlayerPrefs.SetInt("camMode", camMode);
								allowTab = false;
						}
				}else
				{
						allowTab = true;
				}
				
				if(!playerScript.menuMode)
				{
						Vector3 pos = playerScript.thePosition;
						Vector3 angles = new Vector3(0, 0, 0);

						if(camMode == 1)
						{
								pos.z -= 10;
								pos.y *= 0.8f;
								pos.y += 3.2f;
								// Camera x follows the player's transform at 90 percent, so the
								// camera moves less than the player from side to side.
								pos.x = thePlayer.transform.position.x * 0.9f;
						}
						if(camMode == 2)
						{
								pos.z -= 12;
								pos.y *= 0.8f;
								pos.y += 5.2f;
								pos.x = thePlayer.transform.position.x * 0.9f;
						}
						if(camMode == 3)
						{
								pos.z -= 20;
								pos.y *= 0.8f;
								pos.y += 1.2f;
								pos.x = thePlayer.transform.position.x * 0.9f;
								angles.x = -20;
						}
						if(camMode == 4)
						{
								// View 4 sits 20 units ahead of the player and is turned 200
								// degrees about y.
								pos.z += 20;
								pos.y *= 0.8f;
								pos.y += 4.2f;
								pos.x = thePlayer.transform.position.x * 0.9f;
								pos.x += 1;
								angles.y = 200;
						}

						transform.eulerAngles = angles;
						transform.position = pos;

				}else
				{
						transform.position = playerScript.thePosition;
						transform.Translate(0, 3, 0);
						// Each step adds 0.4 degrees of yaw. The local translate then moves the
						// camera 8 back and 2 left in that rotated frame, so it circles a point 3
						// units above the player.
						menuAngle += 0.4f;
						transform.eulerAngles = new Vector3(0, menuAngle, 0);
						transform.Translate(-2,0,-8);


				}
		}
		
}

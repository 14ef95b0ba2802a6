/*
 * Moves a combo card within its parent. While the combo grows, the card slides toward an offset
 * set by how many entries came after it. After Dienow it waits, then flies off and destroys
 * itself.
 */
using UnityEngine;
public class CardScript : MonoBehaviour
{
	   
		private PlayerScript playerScript;
		public int thisComboPlace;
		private int life = 100; 
		bool dieTime;
		bool screwup;
		int delay; 

		float yMove;
		float xMove;
	  
		// Use this for initialization
		void Start()
		{	
				GameObject theplayer = GameObject.Find("Player");
				playerScript = (PlayerScript)theplayer.GetComponent("PlayerScript");

		}
	
		void FixedUpdate()
		{
		  		
				if(!dieTime)
				{
						Vector3 tempPos = transform.localPosition;
						if(playerScript.combo.Count > thisComboPlace)
						{
								// For example, a combo length of 5 and place 3 give an offset of
								// 0.2 and a target of (0.4, 0.2, 0.2).
								float offset = (playerScript.combo.Count - thisComboPlace) * 0.1f;
								transform.localPosition = new Vector3(offset*2, offset, offset);
						}else if(playerScript.combo.Count <= thisComboPlace)
						{
								transform.localPosition = new Vector3(0, 0, 0);
						}

						Vector3 newPos = transform.localPosition;
						// A Slerp at 0.3 moves the card 30 percent of the way toward its target
						// each step.
						transform.localPosition = Vector3.Slerp(tempPos, newPos, 0.3f);
						transform.localEulerAngles = new Vector3(90, 180, 0);
				}else
				{
						delay--;
						if(delay < 0)
						{
								if(!screwup)
								{
										transform.Translate(0,0,0.08f);
								}else
								{
										transform.Translate(xMove, xMove/2, yMove);
										yMove += 0.04f;
								}
						// life counts steps after the delay, so the card is destroyed after 101 of
						// them.
						life --;
								if(life < 0)
								{
										Destroy(gameObject);
								}
						}
				}
		}
	  
		public void Dienow(bool borkedit)
		{
				// Later cards wait longer: the card in place 3 waits 15 steps.
				delay = thisComboPlace*5;
				yMove = Random.Range(-0.3f, -0.9f);
				xMove = Random.Range(-0.1f, 0.7f);
				screwup = borkedit;
				dieTime = true;
		}
		
}

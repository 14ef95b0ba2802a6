/*
 * Builds a floor of floorSize pieces spaced 100 units apart along z and moves them ahead of this
 * object as it travels forward. While the player is not in slow motion and is moving fast enough,
 * it randomly spawns pillars far ahead, mostly along the side walls. Pillars remove themselves
 * through their own scripts.
 */
using UnityEngine;

public class CavernScript : MonoBehaviour
{
        GameObject[] floorPieces;
        public GameObject floorPiece;
        public GameObject pillarPiece;
        public GameObject pillarPieceB; //rare
        public int floorSize = 4;
        
		PlayerScript playerScript;
		
		// Use this for initialization
		void Start()
		{	
				GameObject theplayer = GameObject.Find("Player");
				playerScript = (PlayerScript)theplayer.GetComponent("PlayerScript");

        
                floorPieces = new GameObject[floorSize];
                for(int i = 0; i < floorSize; i++)
                {
                        floorPieces[i] = (GameObject)Instantiate(floorPiece);
                        floorPieces[i].transform.position = new Vector3(0, 0, i * 100);  
                }

				
		}
	
		void FixedUpdate()
		{
         
				  for(int i = 0; i < floorSize; i++)
				  {
						 // Once this object is 350 units past a piece, that piece jumps forward by
						 // the whole floor length, for example 400 units when floorSize is 4, so
						 // the strip stays continuous.
						 if(transform.position.z > floorPieces[i].transform.position.z + 350f)
						 {	     
						 		floorPieces[i].transform.position = new Vector3(0, 0, floorPieces[i].transform.position.z + (100 * floorSize));  

						 }
				  }

    			if(!playerScript.slowMo)
				{
					  // A pillar needs a z speed above 1.5 and a one-in-four roll on that step.
					  if(playerScript.moveVector.z > 1.5f && Random.Range(0f, 20f) < 5f)
					  {
					  
						    GameObject pillar;
							// About one pillar in ten uses the rarer prefab, since the integer
							// roll runs from 0 to 29 and only values below 3 pick it.
							if(Random.Range(0, 30) < 3)
								pillar = (GameObject)Instantiate(pillarPieceB);
							else 
								pillar = (GameObject)Instantiate(pillarPiece);
							Vector3 iposition = new Vector3(0, 0, 0);
							iposition.z = transform.position.z + (100 * floorSize);
						
							// About a quarter of pillars land anywhere between x -45 and 45, or at
							// x 47 in menu mode. The rest are split about evenly between the left
							// band from -50 to -45 and the right band from 45 to 50.
							if(Random.Range(0f, 20f) < 5f)
							{
								  if(!playerScript.menuMode)
								  {
								  		iposition.x = Random.Range(-45f, 45f);
								  }else
								  {
								  		iposition.x = 47;
								  }
							}else if(Random.Range(0f, 20f) < 10f)
							{
								  iposition.x = Random.Range(-50f, -45f);
							}else
							{
								  iposition.x = Random.Range(45f, 50f);
							}
							
							pillar.transform.position = iposition;
							
						 }
						
				}
				

				
				
		}
		
}

/*
 * Spawns one card object under this transform for each new entry in the player's combo list,
 * choosing the prefab by the text of the newest entry. Each card gets its 1-based place in the
 * combo. When the combo empties, every spawned card is told to leave, and the fail flag is passed
 * if any unmatched entry was seen.
 */
using UnityEngine;
using System.Collections;
public class CardManagerScript : MonoBehaviour
{
		public GameObject cardKickflip;
		public GameObject cardBop;
		public GameObject cardSinged; // pronounced singe'd
		public GameObject cardtrickX;
		public GameObject cardFail;
		
		PlayerScript playerScript;
		/// <summary>
		/// Number of cards spawned for the current combo; it is compared with the combo length to
		/// detect new entries.
		/// </summary>
		int cardsOut;
		bool screwUp;

		ArrayList cardScripts = new ArrayList();
	  
		// Use this for initialization
		void Start()
		{	
				GameObject theplayer = GameObject.Find("Player");
				playerScript = (PlayerScript)theplayer.GetComponent("PlayerScript");


		  
		}
	
		void FixedUpdate()
		{

				// At most one card spawns per physics step. If several entries are added at once,
				// the cards catch up over later steps, and each one uses the newest entry's text.
				if(cardsOut < playerScript.combo.Count)
				{
						cardsOut++;
						GameObject card;

						switch((string)playerScript.combo[playerScript.combo.Count-1])
						{
								case "Kickflip!":
										card = (GameObject)Instantiate(cardKickflip);
										break;
								case "trickx!":
										card = (GameObject)Instantiate(cardtrickX);
										break;
								case "Bop!":
										card = (GameObject)Instantiate(cardBop);
										break;
								case "Singe Bonus!":
										card = (GameObject)Instantiate(cardSinged);
										break;
								// Any text not matched above counts as a fail, and screwUp then
								// stays true until the combo clears.
								default:
										card = (GameObject)Instantiate(cardFail);
										screwUp = true;
										break;
						}

						card.transform.parent = transform;
						card.transform.localPosition = new Vector3(0, -2, 0); 

						if(screwUp)
						{
								card.transform.localPosition = new Vector3(0, 0, 0); 
						}
						CardScript script = (CardScript)card.GetComponent("CardScript");
						script.thisComboPlace = cardsOut;
						cardScripts.Add(script);

				}
				
				// Requiring cardsOut above zero makes this reset run only once for each cleared
				// combo.
				if(playerScript.combo.Count == 0 && cardsOut > 0)
				{
						cardsOut = 0;
					
						for(int i = 0; i < cardScripts.Count; i++)
						{
								((CardScript)cardScripts[i]).Dienow(screwUp);
						}
						cardScripts = new ArrayList();
						screwUp = false;
				}
		}
		
}

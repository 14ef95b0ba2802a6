/*
 * Drives a hoverboard rider each physics step: steering, crouch-to-jump, airborne tricks with slow
 * motion, landing on layer-8 ground found by raycast, and a combo score that is banked when its
 * timer runs out. FixedUpdate moves the private thePosition by moveVector scaled by timeWarp,
 * copies it to the transform, and only then adds a visual bob, so thePosition stays the physics
 * position. OnGUI shows the menu while menuMode is true, and during play shows the two-minute
 * clock and the combo timer bar. Both methods read and write the same score fields, and best and
 * last results persist through PlayerPrefs.
 */
using UnityEngine;
using System.Collections;

public class PlayerScript : MonoBehaviour
{
	public Texture2D theBGtex;
	public Texture2D theLogotex;
	public bool menuMode=true;

	TextMesh textMultiplier;
	TextMesh textCombo;
	TextMesh textScore;

	public Texture2D comboTimerTex;
	/// <summary>
	/// Trick labels in the current combo; its Count is the multiplier applied to comboScore when
	/// the combo is banked.
	/// </summary>
	public ArrayList combo = new ArrayList();

	public AudioClip boardSoundA;
	public AudioClip boardSoundB;
	public AudioClip boardSoundC;
	bool playSound = true;
	/// <summary>
	/// Per-step displacement: z is forward speed, x is sideways drift, y is vertical speed.
	/// </summary>
	public Vector3 moveVector = new Vector3(0.3f, 0, 0.5f);
	public Vector3 thePosition;
	/// <summary>
	/// Bob state only offsets the drawn transform and never feeds back into thePosition.
	/// </summary>
	Vector3 yBobPos = new Vector3(0, 0, 0);
	bool bobUp = true;
	float bobSpeed = 0.01f;
	float bobSpeedX = 0;

	float gravityForce = 0.01f;
	/// <summary>
	/// Penalty steps: while above 0, forward speed drains, the rider blinks, no trick can start and
	/// ground raycasts are skipped. It is decremented every step, so it usually sits below 0.
	/// </summary>
	int recoveryTime = 0;

	GameObject playerChara;
	GameObject playerBoard;
	GameObject playerModels;

	bool crouching = false;
	float jumpSrength = 0;
	/// <summary>
	/// Scales movement, gravity, the combo countdown, the clock, animation speed and sound pitch.
	/// It eases down toward 0.2 during slowMo and back up to 1 otherwise.
	/// </summary>
	public float timeWarp = 1;
	public bool slowMo = false;

	/// <summary>
	/// One of "NONE", "kickflip" or "trickx", compared as strings throughout.
	/// </summary>
	string trick = "NONE";
	bool slomoTime = false;
	/// <summary>
	/// Combo window in fixed steps at timeWarp 1.
	/// </summary>
	float fullComboTime = 60;

	public float comboTime = 0;
	int comboScore = 0;
	int totalScore = 0;
	int bestScore = 0;
	int bestCombo = 0;
	int lastScore = 0;
	int lastCombo = 0;
	/// <summary>
	/// Cooldown of 20 steps, so a single pass near a layer-9 object scores the singe bonus once.
	/// </summary>
	int singeTime = 0;
	
	bool freeride=false;
	
	float startTime;
	float lastFrameTime;
	float currentTime;
	
	
	void Start () {
		// Saved results default to 0 when no key exists yet.
		bestScore = PlayerPrefs.GetInt ("bestScore", 0);
		bestCombo = PlayerPrefs.GetInt ("bestCombo", 0);
		lastScore = PlayerPrefs.GetInt ("lastScore", 0);
		lastCombo = PlayerPrefs.GetInt ("lastCombo", 0);
		lastFrameTime=Time.fixedTime;


		// The scene must contain these named objects, or the GetComponent calls fail on a null
		// object.
		GameObject textMultiplierGO=GameObject.Find ("textMultiplier");
		textMultiplier=(TextMesh)textMultiplierGO.GetComponent ("TextMesh");

		GameObject textComboGO=GameObject.Find ("textCombo");
		textCombo=(TextMesh)textComboGO.GetComponent ("TextMesh");

		GameObject textScoreGO=GameObject.Find ("textScore");
		textScore=(TextMesh)textScoreGO.GetComponent ("TextMesh");

		// 1-3 pick a clip, 4 means muted; a missing key defaults to clip B. playSound starts
		// true, so only the mute choice silences the board.
		int soundType=PlayerPrefs.GetInt ("hoverboardSound", 2);

		if(soundType==1)
			audio.clip=boardSoundA;
		if(soundType==2)
			audio.clip=boardSoundB;
		if(soundType==3)
			audio.clip=boardSoundC;

		if(soundType==4) {
			audio.clip=boardSoundB;
			playSound=false;
		}

		playerChara=GameObject.Find ("PlayerChara");
		playerBoard=GameObject.Find ("PlayerBoard");
		playerModels=GameObject.Find ("boarder");

		// From here on FixedUpdate owns thePosition and writes it back to the transform.
		thePosition=transform.position;
	}
	
	void FixedUpdate()
	{
		// In the menu the rider rides on its own: beyond x = ±2 it is pushed back toward the
		// centre, and every trick and score field is reset each step.
		if(menuMode) {
			if(transform.position.x>2)
				moveVector.x-=0.2f*(moveVector.z*0.5f);
			else if(transform.position.x<-2)
				moveVector.x+=0.2f*(moveVector.z*0.5f);


			recoveryTime=0;
			crouching = false;
			timeWarp = 1;
			slowMo = false;
			trick = "NONE";
			slomoTime = false;
			comboTime = 0;
			comboScore = 0;
			totalScore = 0;
			singeTime = 0;

			freeride=false;
		} else {
			if(!freeride) {
				// The clock advances by fixed time scaled by timeWarp, so at timeWarp 0.2 a 0.02 s
				// step adds only 0.004 s. Free ride leaves it untouched.
				currentTime+=(Time.fixedTime-lastFrameTime)*timeWarp;
				lastFrameTime=Time.fixedTime;
			}

			if(Input.GetButton("Escape"))
				menuMode=true;
		}

		textMultiplier.text=combo.Count.ToString();
		textCombo.text=comboScore.ToString();
		textScore.text=totalScore.ToString();

		// The clip and preference are rewritten only when the choice actually changes or the board
		// is muted.
		if(Input.GetButton("SoundA") && (audio.clip!=boardSoundA || !playSound)) {
			audio.clip=boardSoundA;
			playSound=true;
			PlayerPrefs.SetInt("hoverboardSound", 1);
		}
		
		if(Input.GetButton("SoundB") && (audio.clip!=boardSoundB || !playSound)) {
			audio.clip=boardSoundB;
			playSound=true;
			PlayerPrefs.SetInt("hoverboardSound", 2);
		}
		
		if(Input.GetButton("SoundC") && (audio.clip!=boardSoundC || !playSound)) {
			audio.clip=boardSoundC;
			playSound=true;
			PlayerPrefs.SetInt("hoverboardSound", 3);
		}
			
		if(Input.GetButton("SoundD")) {
			playSound=false;
			PlayerPrefs.SetInt("hoverboardSound", 4);
		}
	

		// Pitch rises with forward and sideways speed and falls while climbing: z 1.0, y 0.2, x
		// -0.3 gives 1.0 - 0.22 + 0.3 = 1.08, then it is scaled by timeWarp.
		audio.pitch=moveVector.z;
		if(moveVector.y>0)
			audio.pitch-=moveVector.y*1.1f;


		if(moveVector.x>0)
			audio.pitch+=moveVector.x;
		else
			audio.pitch-=moveVector.x;

		audio.pitch*=timeWarp;
		
		if(playSound && !audio.isPlaying) {
			audio.Play();
		}

		// When the countdown drops below 0 the combo is banked: Kickflip (50) plus Bop (20) with
		// two entries adds 70 × 2 = 140. With an empty combo this runs every step and adds 0.
		comboTime-=1*timeWarp;

		if(comboTime<0) {
			comboTime=0;
			totalScore+=comboScore*combo.Count;
		
			// Records are updated only in timed play, not in free ride or the menu.
			if(!freeride && !menuMode) {
				if(combo.Count>bestCombo) {
					bestCombo=combo.Count;
					PlayerPrefs.SetInt("bestCombo", bestCombo);
				}
				
				if(totalScore>bestScore) {
					bestScore=totalScore;
					PlayerPrefs.SetInt("bestScore", bestScore);
				}
				
				if(totalScore>lastScore) {
					lastScore=totalScore;
					PlayerPrefs.SetInt("lastScore", lastScore);
				}

				if(combo.Count>lastCombo) {
					lastCombo=combo.Count;
					PlayerPrefs.SetInt("lastCombo", lastCombo);
				}
			}
			combo=new ArrayList();
			comboScore=0;
		}
		
		
		playerModels.animation["kickflip"].speed=timeWarp;
		playerModels.animation["trickx"].speed=timeWarp*1.4f;
		


		// A running trick owns the animation until normalizedTime passes 1. A kickflip cancels
		// slow motion, while trickx keeps it on as long as the rider is above floor height.
		if(trick=="kickflip") {
			slowMo=false;

			playerModels.animation.Play("kickflip");
			if(playerModels.animation["kickflip"].normalizedTime>1) {
				playerModels.animation.Play("idle");
				trick="NONE";
				slowMo=false;
				slomoTime=!slomoTime;
			}

		} else if(trick=="trickx") {
			if(thePosition.y>0.5f)
				slowMo=true;

			playerModels.animation.Play("trickx");
			if(playerModels.animation["trickx"].normalizedTime>1) {
				playerModels.animation.Play("idle");
				trick="NONE";
				slowMo=false;
				slomoTime=!slomoTime;
			}
		} else if(!menuMode) {
			// Blend time is 0.3 × (2 - timeWarp): 0.3 s at full speed and 0.54 s at timeWarp 0.2.
			if(Input.GetAxis ("Horizontal")<-0.3f) {
				if(crouching)
					playerModels.animation.CrossFade("crouchL", 0.3f*(((-1*timeWarp)+2)));
				else
					playerModels.animation.CrossFade("steerLeft", 0.3f*(((-1*timeWarp)+2)));
			}
			else if(Input.GetAxis ("Horizontal")>0.3f) {
				if(crouching)
					playerModels.animation.CrossFade("crouchR", 0.3f*(((-1*timeWarp)+2)));
				else
					playerModels.animation.CrossFade("steerRight", 0.3f*(((-1*timeWarp)+2)));
			}
			else {
				if(crouching)
					playerModels.animation.CrossFade ("crouch", 0.3f*(((-1*timeWarp)+2)));
				else
					playerModels.animation.CrossFade ("idle", 0.3f*(((-1*timeWarp)+2)));
			}
		} else {
			playerModels.animation.CrossFade ("idle");
		}



		Vector3 lastPos=thePosition;
		
		if(!menuMode)
			moveVector.x+=Input.GetAxis ("Horizontal")*0.2f*(moveVector.z*0.5f);
		
		moveVector.x*=0.9f;
		
		
		// Charge builds by 0.05 × timeWarp per step while crouching until it reaches 1, which
		// takes 20 steps at full speed. It is lost on standing up.
		if(crouching) {
			if(jumpSrength<1)
				jumpSrength+=0.05f*timeWarp;
		} else {
			jumpSrength=0;
		}


		if(slowMo) {
			if(timeWarp>0.2f)
				timeWarp-=0.05f;
		} else if(timeWarp<1) {/// normal speed stuff behaviour
			timeWarp+=0.02f;
		}

		// Position is integrated before gravity is applied, both scaled by timeWarp.
		thePosition+=moveVector*timeWarp;
		moveVector.y-=gravityForce*timeWarp;

		

		// y = 0.5 is the flat floor. Landing before 80% of a kickflip or 70% of a trickx is a
		// timing fail: 30 penalty steps, and the combo score and timer are cleared.
		if(thePosition.y<=0.5f) {
			moveVector.y=0;
			thePosition.y=0.5f;
			slowMo=false;
			if(trick!="NONE") {
				if(trick=="kickflip" && playerModels.animation["kickflip"].normalizedTime<0.8f) {
					recoveryTime=30;				
					comboTime=0;
					comboScore=0;
					combo.Add ("TIMING FAIL!");
					trick="NONE";
					slomoTime=!slomoTime;
				}
				if(trick=="trickx" && playerModels.animation["trickx"].normalizedTime<0.7f) {
					recoveryTime=30;				
					comboTime=0;
					comboScore=0;
					combo.Add ("TIMING FAIL!");
					trick="NONE";
					slomoTime=!slomoTime;
				}
				
				// A trickx that passed 70% keeps animating after landing until it completes.
				if(trick!="trickx")
					playerModels.animation.Play("idle");
				else if(playerModels.animation["trickx"].normalizedTime>1) {
					trick="NONE";
					playerModels.animation.Play("idle");
				}
			}

			if(!menuMode) {
				if(Input.GetButton ("Jump")) {
					crouching=true;
				}
			}

		} else { ///AIR settings here
			// A trick starts only in the air with nonzero vertical speed, no current trick and no
			// penalty. It refills the combo timer and adds 50 for a kickflip or 200 for trickx.
			if(Input.GetButton ("Vertical") && moveVector.y!=0 && trick=="NONE" && recoveryTime<=0) {
				comboTime=fullComboTime;
				if(Input.GetButton ("FlipButton")) {
					trick="kickflip";
					combo.Add ("Kickflip!");
					comboScore+=50;
				} else {
					trick="trickx";
					combo.Add ("trickx!");
					comboScore+=200;
				}
				slowMo=true;
			}
		}

		recoveryTime--;
		// Forward speed grows toward about 2, or about 2.5 while crouching. Going over the cap
		// subtracts twice the step, so speed hovers around it.
		if(recoveryTime<=0) {
			if(!crouching) {
				moveVector.z+=0.01f;
				if(moveVector.z>2)
					moveVector.z-=0.02f;
			} else {
				moveVector.z+=0.03f;
				if(moveVector.z>2.5f)
					moveVector.z-=0.06f;
			}
			playerChara.renderer.enabled=true;
			playerBoard.renderer.enabled=true;
		} else {
			// During a penalty, speed halves its distance to 0.4 each step and both renderers
			// toggle to blink.
			if(combo.Count>0)
				combo.Add ("Screw up I cant find elsewhere");
			comboScore=0;
			comboTime=0;
			moveVector.z-=(moveVector.z-0.4f)*0.5f;
			playerChara.renderer.enabled=!playerChara.renderer.enabled;
			playerBoard.renderer.enabled=!playerBoard.renderer.enabled;
		}


		if(recoveryTime<=0) {//STAND ON TOP OF THE LAND

			// Ground probe: a ray starts 7 above the rider and reaches 7.5 down on layer 8. On a
			// hit the rider sits 0.5 above the hit point, and upward speed becomes the height
			// climbed, so ramps launch the rider.
			Vector3 startpos=new Vector3(thePosition.x, thePosition.y+7, thePosition.z);
            Ray myRay=new Ray(startpos, -Vector3.up);
            RaycastHit myHit;
			int layerMask=1 << 8;      // bit shift the index of the layer (8) to get a bit mask
            if (Physics.Raycast(myRay, out myHit, 7.5f, layerMask)) {
				slowMo=false;
				if(moveVector.y>=0)
					moveVector.y=myHit.point.y+0.5f-thePosition.y;
				else
					moveVector.y=0;

				thePosition.y=myHit.point.y+0.5f;

				if(Input.GetButton ("Jump")) {
					crouching=true;
				} else if(crouching) {
				    crouching=false;
				    moveVector.y+=jumpSrength;
				    playerModels.animation.Play ("jump");
				}
			}//COLLIDER STUFF

			// This ray starts 2 above the previous position, points along lastPos - thePosition,
			// and is as long as this step's travel. A layer-8 hit is a SMASH, with 100 penalty
			// steps and the combo wiped.
			Vector3 startpos2=new Vector3(lastPos.x, lastPos.y+2, lastPos.z);
			myRay=new Ray (startpos2, lastPos-thePosition);

			float rayStrength=(lastPos-thePosition).magnitude;
			
			if (Physics.Raycast(myRay, out myHit, rayStrength, layerMask)) {
				moveVector.y=0;
				combo.Add ("SMASH!");
				comboScore=0;
				comboTime=0;
				recoveryTime=100;
            }
			
			layerMask=1 << 9;   // bit shift the index of the layer (9) to get a bit mask
			
			// A layer-9 hit along the same ray scores the singe bonus, limited by singeTime.
			if (Physics.Raycast (myRay, out myHit, rayStrength, layerMask) && singeTime==0) {//SINGE!!!
				singeTime=20;
				combo.Add ("Singe Bonus!");
				comboScore+=100;
				comboTime=fullComboTime;
			}
		}

		if(singeTime>0)
			singeTime--;


		// Releasing Jump while still rising adds half the charge. Otherwise vertical speed is set
		// to 0.9 × charge, and outside a penalty it scores a Bop for 20 and refills the timer.
		if(!Input.GetButton ("Jump") && crouching) {
			crouching=false;
			if(moveVector.y>0) {
				if(trick=="NONE")
					playerModels.animation.Play ("jump");

				moveVector.y+=jumpSrength*0.5f;
			}
			else {
				if(trick=="NONE")
					playerModels.animation.Play ("jump");

				if(recoveryTime<=0) {
					combo.Add ("Bop!");
					comboTime=fullComboTime;
					comboScore+=20;
				}
				moveVector.y=jumpSrength*0.9f;
			}
		}
		
		// Upward speed above 3 undoes the step's rise and gives 100 penalty steps.
		if(moveVector.y>3) {
			thePosition.y-=moveVector.y*timeWarp;
			moveVector.y=0;
			recoveryTime=100;
			
			if(thePosition.y<0.5f)
				thePosition.y=0.5f;
		}
		
		// Height is capped at 45, and vertical speed is damped each time the cap is hit.
		if(thePosition.y>45) {
			thePosition.y=44.5f;
			moveVector.y*=0.8f;
		}
		
		transform.position=thePosition;



		// Rotate the board/character to match velocity!

		float yaw=Mathf.Atan2(moveVector.z, moveVector.x);
		// In degrees, negated after subtracting 90: straight ahead (x 0) gives 0, and x 0.5, z 0.5
		// gives -(45 - 90) = 45.
		yaw/=Mathf.PI/180;
		yaw-=90;
		yaw*=-1;
		
		// Flat motion gives 0. Climbing with y 1, z 1 gives 45 - 90 = -45, and falls are clamped
		// at 25. Roll is -20 × x.
		float pitch=Mathf.Atan2(moveVector.z, moveVector.y);
		pitch/=Mathf.PI/180;
		pitch-=90;


		if(pitch>25) pitch=25;
		
		
		transform.eulerAngles=new Vector3(pitch, yaw, moveVector.x*-20);


		// BOB BOB BOB BOB BOB BOB BOB BOB BOB BOB BOB BOB BOB BOB BOB 
		
		if(thePosition.y==0.5f) {//BOB BOB BOB BOB BOB BOB BOB
			if(bobUp && yBobPos.y>0.2f) {
				bobUp=false;
				bobSpeed*=-1;
			}
			if(!bobUp && yBobPos.y<-0.0f) {
				bobUp=true;
				bobSpeed*=-1;
			}

			if(bobSpeedX>0.5f) bobSpeedX=0.5f;
			if(bobSpeedX<-0.5f) bobSpeedX=-0.5f;

			bobSpeedX+=bobSpeed;

			yBobPos.y+=bobSpeedX;

			transform.position=new Vector3(transform.position.x, transform.position.y+0.3f+(yBobPos.y/10), transform.position.z);
		}
		
		
		// XAxis Limit!!
		if(transform.position.x<-50) {
			// Side walls at ±50 reflect sideways speed and put the rider back on the wall.
			moveVector.x*=-1;
			thePosition.x=-50;
			transform.position=new Vector3(-50, transform.position.y, transform.position.z);
		}
		if(transform.position.x>50) {
			moveVector.x*=-1;
			thePosition.x=50;
			transform.position=new Vector3(50, transform.position.y, transform.position.z);
		}


	}
	void OnGUI()
	{
		if(menuMode) {
			Vector2 panelPos=new Vector2(10, 10);

			// The 300 × 580 panel sits a quarter of the way across and vertically centred, never
			// closer than 5 pixels to the edge.
			panelPos.x=(Screen.width/4)-150;
			if(panelPos.x<5) panelPos.x=5;

			panelPos.y=(Screen.height/2)-290;
			if(panelPos.y<5) panelPos.y=5;

			Rect theRect3=new Rect(Screen.width-343, Screen.height-188, 343, 188);
			GUI.DrawTexture(theRect3, theLogotex);
			
			Rect theRect=new Rect(panelPos.x, panelPos.y, 300, 580);
			GUI.DrawTexture(theRect, theBGtex);
						
			Rect theRect2=new Rect(panelPos.x+90, panelPos.y+10, 300, 20);
			GUI.Label(theRect2, "Best Score: "+bestScore);
			
			Rect theRect3b=new Rect(panelPos.x+90, panelPos.y+25, 300, 20);
			GUI.Label(theRect3b, "Best Combo: "+bestCombo);

			theRect2=new Rect(panelPos.x+90, panelPos.y+50, 300, 20);
			GUI.Label(theRect2, "Last Score: "+lastScore);
			
			theRect3b=new Rect(panelPos.x+90, panelPos.y+65, 300, 20);
			GUI.Label(theRect3b, "Last Combo: "+lastCombo);
			
			Rect theRect4=new Rect(panelPos.x+40, panelPos.y+90, 200, 40);
			// Play restarts the clock and clears the last results. Free Ride only sets freeride,
			// so the clock and records are skipped.
			if(GUI.Button (theRect4, "Play")) {
				menuMode=false;
				
				startTime=Time.fixedTime;
				currentTime=startTime;
				lastFrameTime=startTime;
			
				lastScore=0;
				lastCombo=0;
			}
			
			
			Rect theRect5=new Rect(panelPos.x+40, panelPos.y+135, 200, 40);
			if(GUI.Button (theRect5, "Free Ride")) {
				menuMode=false;
				freeride=true;
			}
			
			
			Rect theRect6=new Rect(panelPos.x+20, panelPos.y+180, 270, 600);
			GUI.Label(theRect6, "___Controls:___\nLeft/Right arrows: steer\nHold Space: crouch (and speed up)\nRelease Space: Jump\nUp/Down: Trick (when in the air)\n\nTab: Toggle Camera views\nnumber keys 1-3: Change hoverboard sound\nnumber key 4: mute hoverboard.\n\nEscape key: Quit to menu\n\n\n___Instructions:___\nyou have two minutes to get as high a score as you can.\n\nQuickly string tricks and stunts together to get bigger combos for better scores.\n\n\n___About:___\nGame made in 48 Hours for LudumDare48 #15\n(ludumdare.com)\n\nspecial thanks go to everyonein #ludumdare as well as #unity3d\n\nExtra special thanks to you guys who played all my builds during the weekend, you rock! :)");
		} else {
		
			if(!freeride) {	
				// Seconds within the minute are zero-padded and prefixed with the minute: 75.4 s
				// gives "15", then "1:15".
				string time=Mathf.Floor((currentTime-startTime)%60).ToString();
				
				if(time.Length<2)
					time="0"+time;
				
				if(currentTime-startTime>=60)
					time="1:"+time;
				else
					time="0:"+time;
				
				// At 120 clock seconds the open combo is banked, all four records are saved and
				// the menu returns.
				if(currentTime-startTime>=120) {// LIMIT GAME TO TWO MINUTES
					
					comboTime = 0;
					
					totalScore+=comboScore*combo.Count;
					
					if(!freeride && !menuMode) {
						if(combo.Count>bestCombo) {
							bestCombo=combo.Count;
						}
						
						if(totalScore>bestScore) {
							bestScore=totalScore;
						}
						
						if(totalScore>lastScore) {
							lastScore=totalScore;
						}
						
						if(combo.Count>lastCombo) {
							lastCombo=combo.Count;
						}
					}
					
					combo=new ArrayList();
					comboScore=0;
					
					PlayerPrefs.SetInt("bestScore", bestScore);
					PlayerPrefs.SetInt("bestCombo", bestCombo);
					PlayerPrefs.SetInt("lastScore", lastScore);
					PlayerPrefs.SetInt("lastCombo", lastCombo);
					
					menuMode=true;
				}
				
				
				
				Rect theRect4=new Rect(10, 10, 50, 30);
				GUI.DrawTexture(theRect4, theBGtex);
				
				Rect theRect5=new Rect(25, 15, 200, 30);
				GUI.Label(theRect5, time);
			}
			
			// The bar is centred and 2 × comboTime pixels wide: 120 px on a fresh combo, shrinking
			// to nothing.
			Rect theRect6=new Rect((Screen.width/2)-comboTime, Screen.height-30, comboTime*2 , 20);
			GUI.DrawTexture(theRect6, comboTimerTex);
		}
	}
}

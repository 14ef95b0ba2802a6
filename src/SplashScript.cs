/*
 * Plays a 26-frame splash animation over a stretched background, covered by a full-screen fade
 * texture whose alpha comes from fadeAlpha. Update picks the frame from elapsed time. FixedUpdate
 * runs a three-state fade: IN clears the cover, WAIT holds, and OUT brings it back and then loads
 * the Caverns scene.
 */
using UnityEngine;

public class SplashScript : MonoBehaviour
{
	public Texture2D fadeTex;
	public Texture2D bgTex;

	Texture2D splashTex;

	public Texture2D frame1;
	public Texture2D frame2;
	public Texture2D frame3;
	public Texture2D frame4;
	public Texture2D frame5;
	public Texture2D frame6;
	public Texture2D frame7;
	public Texture2D frame8;
	public Texture2D frame9;
	public Texture2D frame10;
	public Texture2D frame11;
	public Texture2D frame12;
	public Texture2D frame13;
	public Texture2D frame14;
	public Texture2D frame15;
	public Texture2D frame16;
	public Texture2D frame17;
	public Texture2D frame18;
	public Texture2D frame19;
	public Texture2D frame20;
	public Texture2D frame21;
	public Texture2D frame22;
	public Texture2D frame23;
	public Texture2D frame24;
	public Texture2D frame25;
	public Texture2D frame26;

	Texture2D[] texArray;
	float currentFrame;

	string fadeState="IN";

	float fadeAlpha=1;

	// Use this for initialization
	void Start ()
	{
		splashTex=frame1;

		texArray=new Texture2D[26];
		texArray[0]=frame1 ;
		texArray[1]=frame2 ;
		texArray[2]=frame3 ;
		texArray[3]=frame4 ;
		texArray[4]=frame5 ;
		texArray[5]=frame6 ;
		texArray[6]=frame7 ;
		texArray[7]=frame8 ;
		texArray[8]=frame9 ;
		texArray[9]=frame10;
		texArray[10]=frame11;
		texArray[11]=frame12;
		texArray[12]=frame13;
		texArray[13]=frame14;
		texArray[14]=frame15;
		texArray[15]=frame16;
		texArray[16]=frame17;
		texArray[17]=frame18;
		texArray[18]=frame19;
		texArray[19]=frame20;
		texArray[20]=frame21;
		texArray[21]=frame22;
		texArray[22]=frame23;
		texArray[23]=frame24;
		texArray[24]=frame25;
		texArray[25]=frame26;
	}

	void Update () {//ANIMATE THESE PUPPIES!!!
		// The animation runs at 25 frames per second and wraps: at 1.5 s, 37.5 % 26 = 11.5, which
		// shows index 11.
		currentFrame=Time.time*25;
		currentFrame %=texArray.Length;
		
		splashTex=texArray[(int)currentFrame];
	}
	
	void FixedUpdate ()
	{
		if(fadeState=="IN") {
			// The cover clears from alpha 1 to 0 in about 100 fixed steps.
			fadeAlpha-=0.01f;
			if(fadeAlpha<0) {
				fadeAlpha=0;
				fadeState="WAIT";
			}
		} else if(fadeState=="WAIT") {
			// WAIT uses fadeAlpha as a counter: from 0 it drops by 1 per step for 121 steps.
			// Meanwhile alpha is negative, so the cover stays invisible.
			fadeAlpha--;
			if(fadeAlpha<-120) {
				fadeAlpha=0;
				fadeState="OUT";
			}
		} else if(fadeState=="OUT") {
			// The cover returns over about 100 steps, then the next scene loads.
			fadeAlpha+=0.01f;
			if(fadeAlpha>1) {
				fadeAlpha=1;
				Application.LoadLevel("Caverns");
			}
		}
	}
	void OnGUI()
	{
		Rect theRect3=new Rect(-10, -10, Screen.width+20, Screen.height+20);
		GUI.DrawTexture(theRect3, bgTex);

		Rect theRect=new Rect(Screen.width/2-100, Screen.height/2-250, 200, 500);
		GUI.DrawTexture(theRect, splashTex);

		Rect theRect2=new Rect(Screen.width/2-63, Screen.height/2+240, 200, 50);
		GUI.Label(theRect2, "A Marla Finch Game");
		
		// Only the fade layer uses the changed alpha, and it covers the label and frame drawn
		// before it. The old colour is restored afterwards.
		Color GUIcolorOld=GUI.color;
		Color GUIcolor=GUIcolorOld;
		GUIcolor.a=fadeAlpha;
		GUI.color=GUIcolor;
		
		Rect theRect4=new Rect(-10, -10, Screen.width+20, Screen.height+20);
		GUI.DrawTexture(theRect4, fadeTex);
		
		GUI.color=GUIcolorOld;
	}
}

/*
 * Runs the race screen: it draws the in-race HUD and the pause, level-complete and game-over
 * dialogs, and decides when a race ends. A string state, race_mode, drives everything: OnGUI draws
 * whatever the current state needs, and Update moves the state on by reading the lap, OppLap,
 * position and TimeLaps counters kept by the Common component on the same object. The PlayerPrefs
 * value "Knockout" picks the rules. With 0 the race has a lap target per level, with 1 the player
 * must reach a placing in a knockout level, and with 2 the race runs against a countdown. Start
 * must run first because it loads the textures and computes every screen rect once. Dialog buttons
 * reload the scene or go to "MainMenu", and they write the PlayerPrefs keys that the next Start
 * reads back.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using System;

public class CoinAct : MonoBehaviour
{
	
	/// <summary>
	/// Read in Start from "Level{worldNo}Selected". The values 1 and 2 get their own lap rules, and
	/// any other value is treated as the third level.
	/// </summary>
	int level = 1;
	
	Texture2D placeTexture;
	Texture2D lapsTexture;
	
	Texture2D pauseDialogue;
	Texture2D completeDialogue;
	Texture2D overDialogue;
	
	/// <summary>
	/// Only the denominator of the lap counter on the HUD; Update uses its own fixed lap targets to
	/// end the race.
	/// </summary>
	int setLaps;
	
	GUIStyle labels = new GUIStyle();
	GUIStyle pauseStyle = new GUIStyle();
	GUIStyle resumeStyle = new GUIStyle();
	GUIStyle newGameStyle = new GUIStyle();
	GUIStyle nextStyle = new GUIStyle();
	GUIStyle menuStyle = new GUIStyle();

	public Rect BoosterRect;
	public Rect LeanUpRect;
	public Rect LeanDownRect;


	bool levelComplete = true;
	/// <summary>
	/// Lets the pause state start the ad coroutine only once per pause. Both resume paths set it
	/// back to true.
	/// </summary>
	bool pauseBoolean = true;
	public GUIStyle BoosterStyle = new GUIStyle();
	public GUIStyle LeanUpStyle = new GUIStyle();
	public GUIStyle LeanDownStyle = new GUIStyle();

	Rect dpGrp;

	Rect placePos;
	Rect LapPos;
	Rect timePos;

	Rect placeGPos;
	Rect LapGPos;
	Rect timeGPos;

	Rect pausePos;
	
	Rect grpRect;
	Rect pauseDialoguePos;
	Rect resumePos;
	Rect menuPos;
	Rect newGamePos;
	
	Rect coinDPos;
	Rect coinLPos;
	
	/// <summary>
	/// Screen size is cached here once, and every rect below is computed from it only in Start.
	/// </summary>
	float w;
	float h;
	
	/// <summary>
	/// Public because Common reads it every frame. OnGUI resets any value other than the four
	/// handled states to "Idle".
	/// </summary>
	public string race_mode = "Idle";


	
	AudioClip click;

	/// <summary>
	/// Knockout level 1 to 3. It sets the placing needed to win, and Common uses it to decide how
	/// many opponents count in the ranking.
	/// </summary>
	int klevel = 1;
	
	int timeLeft;
	int pausedTimeLeft;


	
	int worldNo;
	
	void Start()
	{
		race_mode = "Idle";
		// Time.timeScale survives scene loads, so without this a scene reached from the paused
		// dialog would start frozen.
		Time.timeScale = 1;

		transform.GetComponent<Common> ().lap = 0;
		w = Screen.width;
		h = Screen.height;
		
		labels.normal.textColor = new Color(1,1,1,1);
		// Worked example: on a 1080x1920 screen, Min gives 1080, and the integer division 1080/28
		// gives size 38.
		labels.fontSize = GetFontSize(28);
		labels.fontStyle = FontStyle.Bold;
		
		// The "lap" texture is the frame behind the place number and "coins" the frame behind the
		// lap count; the file names do not match what they show.
		placeTexture = Resources.Load<Texture2D>("lap");
		
		
		lapsTexture = Resources.Load<Texture2D>("coins");
		
		pauseDialogue = Resources.Load<Texture2D>("pause-dialogue");
		
		
		completeDialogue = Resources.Load<Texture2D>("level-complete");
		overDialogue = Resources.Load<Texture2D>("over-dialogue");
		
		pauseStyle.normal.background = Resources.Load<Texture2D>("pause-off");
		pauseStyle.hover.background = Resources.Load<Texture2D>("pause-off");
		pauseStyle.active.background = Resources.Load<Texture2D>("pause-off");
		
		resumeStyle.normal.background = Resources.Load<Texture2D>("resume-on");
		resumeStyle.hover.background = Resources.Load<Texture2D>("resume-on");
		resumeStyle.active.background = Resources.Load<Texture2D>("resume-on");
		
		menuStyle.normal.background = Resources.Load<Texture2D>("menu-on");
		menuStyle.hover.background = Resources.Load<Texture2D>("menu-on");
		menuStyle.active.background = Resources.Load<Texture2D>("menu-on");
		
		newGameStyle.normal.background = Resources.Load<Texture2D>("newgame-on");
		newGameStyle.hover.background = Resources.Load<Texture2D>("newgame-on");
		newGameStyle.active.background = Resources.Load<Texture2D>("newgame-on");
		
		nextStyle.normal.background = Resources.Load<Texture2D>("next-hover");
		nextStyle.hover.background = Resources.Load<Texture2D>("next-hover");
		nextStyle.active.background = Resources.Load<Texture2D>("next-hover");
		
		// Both the width and the height come from w, so the group is square. At 1920x1080 it is
		// 960x960, placed at (38.4, 21.6).
		dpGrp = new Rect(w*2/100, h*2/100, w*50/100, w*50/100);
		// The x offset is half the rect's own width (27.5% against 55%), which centres it on 15%
		// of the screen width. At 1920 that is 288 - 264 = 24. LapPos does the same around 85%.
		placePos = new Rect(Screen.width*15/100 - (dpGrp.width*275/1000), dpGrp.height*13/100, dpGrp.width*55/100, dpGrp.width*11/100);
		LapPos = new Rect(Screen.width*85/100 - (dpGrp.width*275/1000), dpGrp.height*13/100, dpGrp.width*55/100, dpGrp.width*11/100);
		timePos = new Rect(0, dpGrp.height*12/100, dpGrp.width*40/100, dpGrp.width*10/100);
		
		placeGPos = new Rect(Screen.width*15/100 + (dpGrp.width*16/100), dpGrp.height*17/100, dpGrp.width*10/100, dpGrp.width*10/100);
		LapGPos = new Rect(Screen.width*86/100 - (dpGrp.width*235/1000) , dpGrp.height*17/100, dpGrp.width*10/100, dpGrp.width*10/100);
		timeGPos = new Rect(dpGrp.width*15/1000, dpGrp.height*35/1000, dpGrp.width*40/100, dpGrp.width*10/100);
		
		pausePos = new Rect(w*50/100-(w*35/1000), h*2/100, w*7/100, w*7/100);
		
		// The dialog is 80% of the width and starts at 0.0725h. Its height is w*0.36, because
		// 45*80*0.01/100 = 0.36. At 1920x1080 it is 1536x691.2 at (192, 78.3).
		grpRect = new Rect(w*10/100, h/2-(0.45f*h*0.95f), w*80/100, w*45*80*0.01f/100 );
		// These rects are drawn inside GUI.BeginGroup(grpRect), so their coordinates are relative
		// to the dialog and not to the screen.
		pauseDialoguePos = new Rect(0, grpRect.height*16/100, grpRect.width, grpRect.height*70/100);
		// The button height is 20% of its width. At a group width of 1536 that gives 460.8x92.16.
		resumePos = new Rect(grpRect.width*28/100, grpRect.height*69/100, (grpRect.width*30/100), grpRect.width*30*20/100/100);
		menuPos = new Rect(grpRect.width*34/100, grpRect.height*515/1000, (grpRect.width*30/100), grpRect.width*30*20/100/100);
		coinDPos = new Rect(grpRect.width*371/1000, grpRect.height*35/100, (grpRect.width*235/1000), grpRect.width*5/100);
		coinLPos = new Rect(grpRect.width*43/100, grpRect.height*39/100, (grpRect.width*235/1000), grpRect.width*5/100);
		newGamePos = new Rect(grpRect.width*40/100, grpRect.height*34/100, (grpRect.width*30/100), grpRect.width*30*20/100/100);
		
		// GetInt returns 0 for a missing key. A missing level therefore falls into the else branch
		// below and gets 6 laps.
		worldNo = PlayerPrefs.GetInt("World");
		level = PlayerPrefs.GetInt("Level"+worldNo+"Selected");



		// Three square buttons, each 13.5% of the screen width, in a column at 80% of the width.
		BoosterRect = new Rect(UnityEngine.Screen.width*80/100,UnityEngine.Screen.height-UnityEngine.Screen.width*13f/100, UnityEngine.Screen.width*13.5f/100,UnityEngine.Screen.width*13.5f/100);
		LeanUpRect = new Rect(UnityEngine.Screen.width*80/100,UnityEngine.Screen.height*52.5f/100-UnityEngine.Screen.width*15/100, UnityEngine.Screen.width*13.5f/100,UnityEngine.Screen.width*13.5f/100);
		LeanDownRect = new Rect (UnityEngine.Screen.width*80/100,UnityEngine.Screen.height*77/100-UnityEngine.Screen.width*15/100,UnityEngine.Screen.width*13.5f/100,UnityEngine.Screen.width*13.5f/100);


		klevel = PlayerPrefs.GetInt ("KnockOutLevel");
		// A SoundOff value of 0 means sound on. The click clip is loaded only in that case, and
		// Update keeps it loaded while the setting stays on.
		if(PlayerPrefs.GetInt("SoundOff")==0)
		{
			audio.Play();
			click=Resources.Load<AudioClip>("click");
		}
		else
		{
			audio.Pause();
		}


		// Knockout value 2 matches neither branch, so setLaps stays 0. The HUD never shows it in
		// that mode.
		if (PlayerPrefs.GetInt ("Knockout") == 0) {
			
			if (level == 1) {
				
				setLaps = 2;
			} else if (level == 2) {
				
				setLaps = 4;
				
			} else {
				
				setLaps = 6;
				
			}
			
		} 
		
		else if (PlayerPrefs.GetInt ("Knockout") == 1) {
			
			setLaps = 2;
			
		}

		// The second argument turns on Unity Ads test mode.
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", true); 
	}

	
	/// <summary>
	/// OnGUI can run several times per frame, once per GUI event. A button returns true only in the
	/// event pass where it was clicked, so each state's transitions happen once.
	/// </summary>
	void OnGUI()
	{	


		
		switch (race_mode)
		{
			
		case "Idle":
			GUI.BeginGroup(new Rect(0, 0, Screen.width, Screen.height));

			// Modes 0 and 1 show the place and lap/setLaps. Mode 2 shows the TimeLaps countdown in
			// the lap frame instead.
			if(PlayerPrefs.GetInt("Knockout") !=2)
			{

			GUI.DrawTexture(placePos, placeTexture);
			GUI.Label(placeGPos, "" + transform.GetComponent<Common>().position, labels);
			
			GUI.DrawTexture(LapPos, lapsTexture);
				
					GUI.Label(LapGPos, "" + transform.GetComponent<Common> ().lap + "/" + setLaps, labels);
		}
			if(PlayerPrefs.GetInt("Knockout") ==2)
			{
				GUI.DrawTexture(LapPos, lapsTexture);

				if(transform.GetComponent<Common> ().TimeLaps< 0)
				{
					GUI.Label(LapGPos, "" + transform.GetComponent<Common>().TimeLaps.ToString(), labels);
				}
				else
				{
					GUI.Label(LapGPos, "" + transform.GetComponent<Common>().TimeLaps.ToString(), labels);
				}
			}
				
			GUI.EndGroup();
			
			if (GUI.Button(pausePos, "", pauseStyle)) {
				audio.PlayOneShot(click);
				
				// pausedTimeLeft and timeLeft are never set anywhere else, so this keeps copying
				// the same value.
				pausedTimeLeft = timeLeft;
				
				// A time scale of 0 freezes deltaTime-driven movement and Common's countdown, but
				// OnGUI keeps running so the dialog still works.
				Time.timeScale = 0;
				
				race_mode = "Pause";
			}
			GUI.Button(BoosterRect,"",BoosterStyle);
			GUI.Button(LeanUpRect,"",LeanUpStyle);
			GUI.Button(LeanDownRect,"",LeanDownStyle);
			break;
			
		case "Pause":
			// The ad starts on the first pause frame only, and pauseBoolean blocks it again until
			// the player resumes.
			if (pauseBoolean) {
				StartCoroutine(ShowAdWhenReady());

				pauseBoolean = false;
			}
			// Everything between BeginGroup and EndGroup is clipped to grpRect.
			GUI.BeginGroup(grpRect);
				GUI.DrawTexture(pauseDialoguePos, pauseDialogue);
			
			if(GUI.Button(resumePos, "", resumeStyle))
			{
				audio.PlayOneShot(click);
				race_mode = "Idle";
				Time.timeScale = 1;
				pauseBoolean = true;
			}
			
			if(GUI.Button(menuPos, "", menuStyle))
			{
				audio.PlayOneShot(click);

				// LoadLevel takes effect at the end of the frame, so the timeScale reset below
				// still runs. The new scene's Start also sets it back to 1.
				Application.LoadLevel("MainMenu");
				Time.timeScale = 1;
			}
			
			if(GUI.Button(newGamePos, "", newGameStyle))
			{
				audio.PlayOneShot(click);
				// Reloading the current scene index restarts the same race from scratch.
				Application.LoadLevel(Application.loadedLevel);
				Time.timeScale = 1;
			}
			
			GUI.EndGroup();
			break;
			
		case "LevelComplete":

			// isDeathAds starts as true and is shared with GameOver. Only the first end dialog
			// shown in a scene starts an ad.
			if(isDeathAds)
			{
				isDeathAds=false;
				StartCoroutine(ShowAdWhenReady());

			}

			if (PlayerPrefs.GetInt ("Knockout") == 0) {
				
				GUI.BeginGroup(grpRect);
				GUI.DrawTexture(pauseDialoguePos, completeDialogue);
				// Levels 1 and 2 offer "next". The PlayerPrefs write lands before the reload takes
				// effect, so the new Start reads level + 1. For example, level 2 stores 3, and the
				// next race has 6 laps.
				if (level < 3) {
					if (GUI.Button(resumePos, "", nextStyle)) {
						audio.PlayOneShot(click);
						Application.LoadLevel(Application.loadedLevel);
						level = PlayerPrefs.GetInt ("Level" + worldNo + "Selected");
						PlayerPrefs.SetInt ("Level" + worldNo + "Selected", level + 1);
					}
				}

				if(GUI.Button(menuPos, "", menuStyle))
				{
					audio.PlayOneShot(click);

					Application.LoadLevel("MainMenu");
				}
				
				if(GUI.Button(newGamePos, "", newGameStyle))
				{
					audio.PlayOneShot(click);

					Application.LoadLevel(Application.loadedLevel);
				}
				
				GUI.EndGroup();
				
				
			} 
			else 
			{

				GUI.BeginGroup(grpRect);
				GUI.DrawTexture(pauseDialoguePos, completeDialogue);
				// Knockout levels 1 and 2 store klevel + 1 for the next scene. At level 3 the win
				// text replaces the next button.
				if (klevel <= 2) {
					if (GUI.Button(resumePos, "", nextStyle)) {
						audio.PlayOneShot(click);
						level = klevel;
						Application.LoadLevel(Application.loadedLevel);
						PlayerPrefs.SetInt ("KnockOutLevel", level + 1);
					}
				}else
				{
					// This changes the shared labels style for the rest of the scene, so later HUD
					// labels also draw black at the smaller size.
					labels.normal.textColor = Color.black;
					labels.fontSize = GetFontSize(24);
					// The rect covers the screen size but is clipped to the dialog group.
					GUI.Label(new Rect(Screen.width*0/100,Screen.height*0/100,Screen.width,Screen.height), "Congratulations! You Win", labels);
				}
				
				if(GUI.Button(menuPos, "", menuStyle))
				{
					audio.PlayOneShot(click);

					Application.LoadLevel("MainMenu");
				}
				
				if(GUI.Button(newGamePos, "", newGameStyle))
				{
					audio.PlayOneShot(click);

					Application.LoadLevel(Application.loadedLevel);
				}
				
				GUI.EndGroup();

			}
			
			break;
			
		case "GameOver":
			// Setting brake makes Common stop every bike.
			transform.GetComponent<Common>().brake = true;

			GUI.BeginGroup(grpRect);
			GUI.DrawTexture(pauseDialoguePos, overDialogue);
			
			// Uses the same one-shot flag as the level-complete ad, so a scene shows at most one
			// end-of-race ad.
			if(isDeathAds)
			{
				AdsManager.ShowHeyzapInterstitial();
				isDeathAds = false;
			}

		

			if (PlayerPrefs.GetInt ("Knockout") == 1 || PlayerPrefs.GetInt("Knockout")==0) {							
				labels.normal.textColor = Color.black;
			GUI.Label (new Rect (grpRect.width * 30 / 100, grpRect.height * 35 / 100, grpRect.width * 10 / 100, grpRect.width * 10 / 100), "Position: " + transform.GetComponent<Common> ().position, labels);
	// Distance is ten metres per waypoint. For example, currentWaypoint 12 and pointNo 40 display
	// "120/400 m".
	GUI.Label (new Rect (grpRect.width * 30 / 100, grpRect.height * 43 / 100, grpRect.width * 10 / 100, grpRect.width * 10 / 100), "Distance Covered: " + transform.GetComponent<MotorControl> ().currentWaypoint * 10 + "/" + transform.GetComponent<MotorControl> ().pointNo * 10 + " m", labels);
			}

			else if(PlayerPrefs.GetInt("Knockout")==2)
			{
				labels.normal.textColor = Color.black;
				GUI.Label (new Rect (grpRect.width * 20 / 100, grpRect.height * 43 / 100, grpRect.width * 10 / 100, grpRect.width * 10 / 100), "Distance Covered: " + transform.GetComponent<MotorControl> ().currentWaypoint * 10 + "/" + transform.GetComponent<MotorControl> ().pointNo * 10 + " m", labels);

			}


			if(GUI.Button(menuPos, "", menuStyle))
			{
				audio.PlayOneShot(click);

				Application.LoadLevel("MainMenu");
			}
			
			// On game over, the resume slot holds the restart button.
			if(GUI.Button(resumePos, "", newGameStyle))
			{
				audio.PlayOneShot(click);

				Application.LoadLevel(Application.loadedLevel);
			}
			
			GUI.EndGroup();
			
			break;

		default:
			race_mode = "Idle";
			break;
		}
		
	}
	/// <summary>
	/// Each frame this keeps the music in line with the sound setting, handles Escape, and then
	/// checks the end conditions for the current Knockout mode.
	/// </summary>
	void Update()
	{	



		if(PlayerPrefs.GetInt("SoundOff")==0)
		{
			if (!audio.isPlaying)
				audio.Play();
			click=Resources.Load<AudioClip>("click");
		}
		else
		{
			audio.Pause();
		}
		
		// Escape toggles pause the same way the buttons do, and resuming also re-arms the pause
		// ad. It has no effect in the end states.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (race_mode == "Idle") {
				Time.timeScale = 0;
				race_mode = "Pause";
			} else if (race_mode.Equals("Pause")) {
				race_mode = "Idle";
				Time.timeScale = 1;
				pauseBoolean = true;
			}
		}


		
		// In a knockout race, lap 3 ends the race. The place needed is top 3 at klevel 1, top 2 at
		// klevel 2 and first at klevel 3. Common stops updating position once race_mode leaves
		// "Idle", so the result is fixed after the first frame even though this check keeps
		// running.
		if(PlayerPrefs.GetInt("Knockout")==1)
		{
			if (transform.GetComponent<Common>().lap>= 3 )
			{
					transform.GetComponent<Common>().brake = true;

					
					if(klevel==1)
					{
						if(transform.GetComponent<Common>().position<=3)
						{
							
							race_mode = "LevelComplete";
						}
						else
						{
							race_mode = "GameOver";
						}
					}
					
					if(klevel==2)
					{
						if(transform.GetComponent<Common>().position<=2)
						{
							
							race_mode = "LevelComplete";
						}
						else
						{
							race_mode = "GameOver";
						}
					}
					
					if(klevel==3)
					{
						if(transform.GetComponent<Common>().position==1)
						{
							
							race_mode = "LevelComplete";
						}
						else
						{
							race_mode = "GameOver";
						}
					}
				
			}
			
			
		}
		
		else if(PlayerPrefs.GetInt("Knockout")==0)
		{
			
			// The player wins on reaching the lap target, and loses when the leading opponent's
			// OppLap reaches the same target. If both happen in one frame, GameOver wins because
			// it is assigned second.
			if(level == 1)
			{
				if (transform.GetComponent<Common>().lap>= 3 )
				{

					transform.GetComponent<Common>().brake = true;

					race_mode = "LevelComplete";
					
					// Unlocks the next level only if the stored value is lower. For example, a
					// stored 3 is kept when level 1 is completed, because 3 is not less than 2.
					if(PlayerPrefs.GetInt("Level" + worldNo)<level+1)
					{		PlayerPrefs.SetInt("Level" + worldNo, level+1);
					}
					

				}
				
				if(transform.GetComponent<Common>().OppLap>= 3 )
				{
					
					transform.GetComponent<Common>().brake = true;


					race_mode = "GameOver";
				}
				
			}
			
			else if(level == 2)
			{
				if (transform.GetComponent<Common>().lap>= 5 )
				{
					
					transform.GetComponent<Common>().brake = true;

					race_mode = "LevelComplete";
					
					if(PlayerPrefs.GetInt("Level" + worldNo)<level+1)
					{		PlayerPrefs.SetInt("Level" + worldNo, level+1);
						
					}
				}
				
				if(transform.GetComponent<Common>().OppLap>= 5 )
				{
					
					transform.GetComponent<Common>().brake = true;

					race_mode = "GameOver";
				}
				
			}
			
			else if(level == 3)
			{
				if (transform.GetComponent<Common>().lap >= 7 )
				{
					
					transform.GetComponent<Common>().brake = true;

					race_mode = "LevelComplete";
					
				}
				
				if(transform.GetComponent<Common>().OppLap >= 7 )
				{
					
					transform.GetComponent<Common>().brake = true;

					race_mode = "GameOver";
				}
				
			}
			
		}
		
		else if(PlayerPrefs.GetInt("Knockout")==2)
		{
			// The timed race ends when its clock falls below 0.
			if(transform.GetComponent<Common>().TimeLaps < 0)
			{
				transform.GetComponent<Common>().brake = true;

				race_mode = "GameOver";
			}
		}

	}
	
	/// <summary>
	/// Returns the shorter screen side divided by Ratio, using integer division, so the text scales
	/// with the device.
	/// </summary>
	int GetFontSize(int Ratio)
	{
		return Mathf.Min(Screen.width, Screen.height)/Ratio;
	}



	/// <summary>
	/// A field initializer, so it is true again in every freshly loaded scene.
	/// </summary>
	bool isDeathAds =true;

	IEnumerator ShowAdWhenReady() {
		// yield return null resumes every frame even with timeScale at 0, so the ad can appear
		// while the game is paused.
		while (!Advertisement.isReady(null)) { yield return null; }
			Advertisement.Show(null);
		
		}
}

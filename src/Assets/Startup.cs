/*
 * Draws a title menu over a full-screen background with a "Stage 1" label, a target label, and
 * buttons to start, continue or quit. Start reads the saved level, level end score, target and
 * high score from PlayerPrefs. A button writes PlayerPrefs keys, then either loads the "Main"
 * scene or quits.
 */
using UnityEngine;

public class Startup : MonoBehaviour {

	public GUIStyle startgameStyle;
	public GUIStyle quitStyle;
	public GUIStyle textStyle;
	public GUIStyle blackStyle;
	public GUIStyle continueStyle;
	public Texture2D background;
	int level=0;
	int target;
	public int shieldLevel;
	public int bombLevel;
	public int bonusLevelInterval;
	int levelEndScore;
	int highScore;
	int buttonHeight;
	int buttonWidth;
	int incFactor = 20;
	// Use this for initialization
	void Start () {
		highScore = PlayerPrefs.GetInt("HighScore", 0);
		buttonHeight = Screen.height / 12;
		// The width is 3.54 times the height. For example, a 720-pixel screen gives a height of 60
		// and a width of 212, since 212.4 is truncated.
		buttonWidth =(int) (buttonHeight * 3.54f);
		level=PlayerPrefs.GetInt("Level", 1);
		levelEndScore= PlayerPrefs.GetInt("LevelEndScore");
		target= PlayerPrefs.GetInt("Target");

	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey(KeyCode.Escape)){  
			print("Quit");  
			// DeleteAll clears every key, so the four values read in Start are written back to
			// keep progress across quits.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Level", level);
			PlayerPrefs.SetInt("LevelEndScore", levelEndScore);
			PlayerPrefs.SetInt("HighScore", highScore);
			PlayerPrefs.SetInt("Target", target);
			Application.Quit();  
		}
	}
	
	void OnGUI() {

		GUI.DrawTexture(new Rect (0,0,Screen.width,Screen.height),background);
			
		// The group is centred horizontally, with its top at a fifth of the way down the screen
		// plus 40.
		GUI.BeginGroup (new Rect  (Screen.width/ 2 - buttonWidth/2, Screen.height/5.5f+40 ,buttonWidth , Screen.height-Screen.height/5.5f));
		{
			blackStyle.font.material.color=Color.red;
			textStyle.font.material.color=Color.red;
			textStyle.font.material.SetColor(0,Color.red);
			blackStyle.font.material.SetColor(0,Color.red);
			GUI.Label(new Rect(0,0,buttonWidth,40),"Stage 1",textStyle);
			// Each label is drawn twice, with the second copy 3 pixels lower in the black style.
			GUI.Label(new Rect(0,3,buttonWidth,40),"Stage 1",blackStyle);
			GUI.Label(new Rect(0,40,buttonWidth,40),"Target : 50",textStyle);
			GUI.Label(new Rect(0,43,buttonWidth,40),"Target : 50",blackStyle);
			// Continue appears only when a previous level ended with a positive score.
			if(levelEndScore>0)
			{

				if(GUI.Button(new Rect(0,80,buttonWidth,buttonHeight),string.Empty,continueStyle))
				{
					if(level>=shieldLevel)
						PlayerPrefs.SetInt("isShield",1);
					if(level>=bombLevel)
						PlayerPrefs.SetInt("isBomb",1);
					// With an interval of 5, levels 5, 10, 15 and so on set the bonus flag.
					if(level>0&&level%bonusLevelInterval==0)
						PlayerPrefs.SetInt("isBonus",1);
					PlayerPrefs.SetInt("Target",target);
					PlayerPrefs.SetInt("Score",levelEndScore);
					Application.LoadLevel("Main");
				}

					// This sits 15 pixels below the Continue button and resets the run to level 1,
					// target 50 and a 60 second limit.
					if(GUI.Button(new Rect(0,buttonHeight+95,buttonWidth,buttonHeight),string.Empty,startgameStyle))
					{
						PlayerPrefs.SetInt("Score",0);
						PlayerPrefs.SetInt("Level",1);
						PlayerPrefs.SetInt("LevelEndScore",0);
						PlayerPrefs.SetInt("Target",50);
						PlayerPrefs.SetInt("TimeLimit",60);
						PlayerPrefs.GetInt("isBomb");
						PlayerPrefs.GetInt("isShield");
						PlayerPrefs.GetInt("isBonus");
						Application.LoadLevel("Main");
					}
			}
			else
			{
				if(GUI.Button(new Rect(0,   buttonHeight+95,buttonWidth,buttonHeight),string.Empty,startgameStyle))
				{
					PlayerPrefs.SetInt("Score",0);
					PlayerPrefs.SetInt("Level",1);
					PlayerPrefs.SetInt("LevelEndScore",0);
					PlayerPrefs.SetInt("Target",50);
					PlayerPrefs.SetInt("TimeLimit",60);
					PlayerPrefs.GetInt("isBomb");
					PlayerPrefs.GetInt("isShield");
					PlayerPrefs.GetInt("isBonus");
					Application.LoadLevel("Main");
				}
			}
			// This does the same work as pressing Escape in Update.
			if(GUI.Button(new Rect(0,2*buttonHeight+110,buttonWidth,buttonHeight),string.Empty,quitStyle))
			{
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetInt("Level", level);
				PlayerPrefs.SetInt("LevelEndScore", levelEndScore);
				PlayerPrefs.SetInt("HighScore", highScore);
				PlayerPrefs.SetInt("Target", target);
				Application.Quit();
			}
		}
		GUI.EndGroup ();
	}
				

}

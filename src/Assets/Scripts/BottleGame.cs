/*
 * Runs one round of a flick-to-throw bottle game. Start fills each bottle plane with a random
 * texture and spawns a ball. Update turns a press on a ball and its release into a DoInput
 * impulse, and LateUpdate spawns the next ball a frame after CreatePlayer sets a flag. GotHit
 * tracks broken bottles in BootlePattern, BootleHits and HitCount, and a full set triggers
 * AllNewBottle outside bonus rounds. Mode flags, score, level and target pass between scenes
 * through PlayerPrefs, while OnGUI draws the score, labels, countdown and pause menu and starts
 * the time-up coroutine.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class BottleGame : MonoBehaviour {
	
	/// <summary>
	/// Indexed by the same pattern number as BrokenBottels and BrokenBottelsAnimation, so those two
	/// need at least as many entries as Bottels.
	/// </summary>
	public Texture2D[] Bottels;
	public Texture2D[] BrokenBottels;
	public Material[] BrokenBottelsAnimation;
	
	public GameObject BrokeAnimation;
	
	//bullet player
	public GameObject Player;
	
	
	//Bootle Information
	int[] BootlePattern;
	/// <summary>
	/// Per-bottle state: BootlePattern holds each plane's texture index and BootleHits whether it
	/// is broken; Start sizes both to maxBottle.
	/// </summary>
	public bool[] BootleHits;
	/// <summary>
	/// BottlePlane needs at least maxBottle entries, each with a BottleColider, and AllNewBottle
	/// also reads entry 2.
	/// </summary>
	public int maxBottle;
	public GameObject[] BottlePlane;
	public Transform SpwanPoint;
	/// <summary>
	/// CreatePlayer sets this and LateUpdate clears it, spawning one new ball each time it is set.
	/// </summary>
	public bool ForceAdded = false;
	
	/// <summary>
	/// Bottles broken since the last refill; it is reset only when it reaches maxBottle outside
	/// bonus rounds.
	/// </summary>
	int HitCount;
	
	
	Vector3 touchStart;
	Vector3 touchEnd;
	bool touched = false;
	RaycastHit hit;
	GameObject CurrentPlayer;
	
	//score
	public int IncrementScore;
	
	//bonus
	public GameObject shield;
	public GameObject stars;
	
	/// <summary>
	/// Seconds between pickup spawns; Start sets the first gap and Update sets the later ones.
	/// </summary>
	float shieldInterval;
	float lastShieldTime;
	
	float BombInterval;
	float lastBombTime;
	
	public GameObject bombObj;
	
	//gue
	public GUIStyle resumeStyle;
	public GUIStyle quitStyle;
	public GUIStyle pauseStyle;
	
	public GUIStyle leftblueStyle;
	public GUIStyle rightblueStyle;
	public GUIStyle leftblackStyle;
	public GUIStyle rightblackStyle;
	
	public int level;
	public int timelimit;
	public float endTime;
	
	public bool gameStart;
	
	int timeLeft;
	
	/// <summary>
	/// OnGUI moves fScore toward the stored Score, and iScore is its floor for display.
	/// </summary>
	float fScore;
	int iScore;
	
	public bool ispause = false;
	public float pauseTime;
	public float timer;
	/// <summary>
	/// Set once the round is ending, by time-up or a bomb; it blocks new throws and pickup spawns.
	/// </summary>
	bool istimeup; 
	
	bool isShield;
	bool isBomb;
	bool isBonus;
	
	public Transform timeupPos;
	public GameObject TimeupObj;
	public AudioClip timeAudio;
	
	int buttonHeight;
	int buttonWidth;
	
	
	public AudioClip starSound;
	
	// Use this for initialization
	public virtual void Start () {
		
		IncrementScore = 1;
		
		
		// Starts the displayed score at the saved total, so OnGUI only animates later gains.
		fScore = PlayerPrefs.GetInt("Score",0);
		iScore = Mathf.FloorToInt(fScore);
		
		
		
		BootlePattern = new int[maxBottle];
		BootleHits = new bool[maxBottle];
		
		// Each plane gets a random texture, an unbroken flag and its BottleColider reset, so the
		// round starts with all bottles intact.
		for(var i=0;i<maxBottle;i++)
		{
			BootlePattern[i] = UnityEngine.Random.Range(0,Bottels.Length);
			BootleHits[i]=false;
			BottlePlane[i].renderer.material.mainTexture = Bottels[BootlePattern[i]];
			
			((BottleColider)BottlePlane[i].GetComponent(typeof(BottleColider))).isBroken = false;
				
		}
		
		
		//set initial ball
		Instantiate(Player,SpwanPoint.position,Quaternion.identity);
		
		
		// Restarts the streak multiplier that ContinueHit and MissHit maintain.
		PlayerPrefs.SetInt("IncrementScore",1);
		
		
		
		//Force Shield
		if(PlayerPrefs.GetInt("isShield",0)!=0)
		{
			isShield = true;
			// Integer arithmetic: at level 1 with a roll of 5 (Range gives 5..9) this is (60-6)/2
			// = 27 seconds to the first shield.
			shieldInterval = (60-(PlayerPrefs.GetInt("Level",1)+UnityEngine.Random.Range(5,10)))/2;
			lastShieldTime = Time.time;
			// Each power-up flag is consumed here, so it applies to this round only.
			PlayerPrefs.SetInt("isShield",0);
		}
		else
		{
			isShield = false;	
		}
		
		//Force Bomb
		if(PlayerPrefs.GetInt("isBomb",0)!=0)
		{
			isBomb = true;
			
			// Not halved: at level 1 with a roll of 3 (Range gives 3..7) the first bomb waits 56
			// seconds.
			BombInterval = 60-(PlayerPrefs.GetInt("Level",1)+UnityEngine.Random.Range(3,8));
			lastBombTime = Time.time;
			PlayerPrefs.SetInt("isBomb",0);
			
		}
		else
		{
			isBomb = false;	
		}
		
		
		// A bonus round overrides the other flags: 30 seconds instead of 60, and no shields or
		// bombs.
		if(PlayerPrefs.GetInt("isBonus",0)!=0)
		{
			timelimit = 30;
			timeLeft = timelimit;
			timer = timelimit;
			isBonus = true;
			isBomb = false;
			isShield = false;
			PlayerPrefs.SetInt("isBonus",0);
		}
		else
		{
			isBonus = false;
			timelimit = 60;
			timeLeft = timelimit;
			timer = timelimit;
		}
		
		////UI
		buttonHeight = Screen.height/12;
        // Button art is sized from screen height, keeping a 3.54 width-to-height ratio.
        buttonWidth = (int)(buttonHeight*3.54f);
		
	}
	
	
	public virtual void OnApplicationPause()
	{
		pauseGame();
		
	}
	
	public virtual void saveGameState()
	{
		// Copies the running score to LevelEndScore, which the quit button also keeps.
		PlayerPrefs.SetInt("LevelEndScore",PlayerPrefs.GetInt("Score",0));
	}
	//Timeup
	
	public virtual IEnumerator timeUP()
	{
		audio.PlayOneShot(timeAudio);
		istimeup = true;
		
		saveGameState();
		
		Instantiate(TimeupObj,timeupPos.position,Quaternion.identity);
		// Waits 1.5 seconds so the time-up object can show before the Levels scene loads.
		yield return new WaitForSeconds(1.5f);
		
		//Return 
		Application.LoadLevel("Levels");
	}
	//Bomb
	
	public virtual IEnumerator BombHit()
	{
		
		// Stops further throws and pickups during the one-second wait before the BombHit scene.
		istimeup = true;
		
		yield return new WaitForSeconds(1);
		Application.LoadLevel("BombHit");
	}
	
	
	public virtual void pauseGame()
	{
		
		// The pause moment is stored in both pauseTime and PlayerPrefs; resumeGame reads the
		// PlayerPrefs copy.
		PlayerPrefs.SetFloat("pausetime", Time.realtimeSinceStartup);
		pauseTime = Time.realtimeSinceStartup;
		Time.timeScale=0;
		ispause=true;
	}
	
	
	public virtual void resumeGame()
	{
		// Pushes endTime back by the real time spent paused.
		endTime += Time.realtimeSinceStartup - PlayerPrefs.GetFloat("pausetime");
		ispause=false;
		Time.timeScale=1;
	}
	
	public virtual void OnGUI()
	{
		
		
		// Each label is drawn twice, with the black style offset 3 pixels from the blue, giving a
		// shadow.
		GUI.Label(new Rect(10, 115, 150, 30), "Score : " + iScore.ToString(),leftblackStyle);
		GUI.Label(new Rect(10, 118, 150, 30), "Score : " + iScore.ToString(),leftblueStyle);
		
		
		// Counts up by 0.1 per OnGUI call until it reaches the saved Score, so a gain of 5 takes
		// 50 calls.
		if(fScore<PlayerPrefs.GetInt("Score",0))
		{
			
			fScore = fScore + .1f;
			iScore = Mathf.FloorToInt(fScore);
		}

		
		
		
		
		String leveltxt;
		
		if(PlayerPrefs.GetInt("isBonus",0)!=0)
		{
			leveltxt = "Bonus Stage";
		}
		else
		{
			leveltxt = "Target : "+ PlayerPrefs.GetInt("Target");
		}
		
		GUI.Label(new Rect(10, Screen.height-35, 150, 30), leveltxt,leftblackStyle);
		GUI.Label(new Rect(10, Screen.height-38, 150, 30), leveltxt,leftblueStyle);
		
		
		GUI.Label(new Rect(Screen.width-120, Screen.height-35, 150, 30), "Level : " + PlayerPrefs.GetInt("Level",1).ToString(),rightblackStyle);
		GUI.Label(new Rect(Screen.width-120, Screen.height-38, 150, 30), "Level : " + PlayerPrefs.GetInt("Level",1).ToString(),rightblueStyle);
		
		
		if(GUI.Button(new Rect( Screen.width /2-25, Screen.height-50, buttonWidth, buttonHeight),"",pauseStyle))
		{
			pauseGame();
		}
		
		
		
		// timeLeft is the floor of timer, so time-up fires only once timer drops below zero (for
		// example, -0.2 floors to -1). Setting istimeup here starts the coroutine only once.
		if(timeLeft<0 && !istimeup)
		{
			istimeup = true;
			StartCoroutine(timeUP());
		}
		else
		{
			
			int val;
			// Shows 0 for a floored value of 0, and also after time-up, when negative values reach
			// this branch.
			if(timeLeft<=0)
			{
				val = 0;
			}
			else
			{
				val = timeLeft;
			}
			GUI.Label(new Rect(Screen.width-120, 120, 200, 30), "Time : " + val.ToString(),rightblackStyle);
			GUI.Label(new Rect(Screen.width-120, 123, 200, 30), "Time : " + val.ToString(),rightblueStyle);
			
		}
		
		if(ispause)
		{
			
			if(GUI.Button(new Rect( Screen.width /2-buttonWidth/2, Screen.height/2-buttonHeight, buttonWidth, buttonHeight),"",resumeStyle))
			{
				resumeGame();
			}
			
			if(GUI.Button(new Rect( Screen.width /2-buttonWidth/2, Screen.height/2+buttonHeight, buttonWidth, buttonHeight),"",quitStyle))
			{
				// DeleteAll wipes every key, so level, last level score, high score and target are
				// read first and written back before quitting.
				int level = PlayerPrefs.GetInt("Level",1);
				int LastScore = PlayerPrefs.GetInt("LevelEndScore",0);
				int high = PlayerPrefs.GetInt("HighScore",0);
				int target= PlayerPrefs.GetInt("Target",0);
		
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetInt("Level",level);
				PlayerPrefs.SetInt("LevelEndScore",LastScore);
				PlayerPrefs.SetInt("HighScore",high);
				PlayerPrefs.SetInt("Target",target);
		
				Application.Quit();
			}
		}
		
	}
	
	public virtual void CreateShield()
	{
		
		// Range with integer bounds excludes the maximum, so pos is a plane index from 0 to
		// maxBottle-1.
		int pos = UnityEngine.Random.Range(0,maxBottle);
		Vector3 spawnPos = BottlePlane[pos].transform.position;
		
		Instantiate(shield,spawnPos,Quaternion.Euler(0,180,180));
	}
	
	public virtual void CreateBomb()
	{
		int pos = UnityEngine.Random.Range(0,maxBottle);
		Vector3 spawnPos = BottlePlane[pos].transform.position;
		// The bomb sits 1 unit below and 0.5 units nearer than the chosen bottle, with its own
		// rotation.
		spawnPos.y = spawnPos.y-1;
		spawnPos.z = spawnPos.z-0.5f;
		
		Instantiate(bombObj,spawnPos,Quaternion.Euler(90,180,0));
	}
	
	public virtual IEnumerator GotHit (int pos)
	{
		// pos must be below maxBottle; the broken texture and the break animation both use this
		// bottle's pattern index.
		BootleHits[pos]=true;
		BottlePlane[pos].renderer.material.mainTexture = BrokenBottels[BootlePattern[pos]];
		
		// The animation object's material is set before it is copied, so the copy uses this
		// bottle's animation.
		BrokeAnimation.renderer.material = BrokenBottelsAnimation[BootlePattern[pos]];
		
		HitCount++;
		
		Instantiate(BrokeAnimation,BottlePlane[pos].transform.position,Quaternion.identity);
		
		// In a bonus round the bottle comes back with a new random texture after half a second,
		// and HitCount never triggers a refill.
		if(isBonus)
		{
			yield return new WaitForSeconds(0.5f);
			
			BootlePattern[pos] = UnityEngine.Random.Range(0,Bottels.Length);
			BootleHits[pos]=false;
			BottlePlane[pos].renderer.material.mainTexture = Bottels[BootlePattern[pos]];
			
			((BottleColider)BottlePlane[pos].GetComponent(typeof(BottleColider))).isBroken = false;
				
			}
	}
	
	public virtual void ContinueHit()
	{
		// Each consecutive hit raises the multiplier by one; PlayerDestroy sends ContinueHit for a
		// ball whose isHit flag is set, and MissHit otherwise.
		IncrementScore+=1;
		
		
		PlayerPrefs.SetInt("IncrementScore",IncrementScore);
		
	}
	
	public virtual void MissHit()
	{
		IncrementScore = 1;
		PlayerPrefs.SetInt("IncrementScore",IncrementScore);
	}
	




	
	// Update is called once per frame
	public virtual void Update () {
		//Pause here
		if(Input.GetKey(KeyCode.Escape))
		{
			
			pauseGame();
		}
		
		
		
		// The countdown runs only after the first throw release sets gameStart, and never while
		// paused.
		if(gameStart)
		{
			if(ispause)
			{
				}
			else
			{
				timer-=Time.deltaTime;
				timeLeft = Mathf.FloorToInt(timer);
			}
		}
		
		
		
		//get touch Input
		if(Input.GetButtonDown("Fire1"))
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hit ,Mathf.Infinity)) 
            {
                
                // Only an object named exactly Player(Clone) can be grabbed; the press position is
                // recorded even on a miss.
                if(hit.collider.gameObject.name == "Player(Clone)")
				{
					CurrentPlayer = hit.collider.gameObject;
					touched = true;
				}
			}
			touchStart = Input.mousePosition;
				
			
		
		}
		// A release starts DoInput, which throws only if the press began on a ball.
		if(Input.GetButtonUp("Fire1")  && !istimeup)
		{
			touchEnd = Input.mousePosition;
			StartCoroutine(DoInput());
		}
		
		// Outside bonus rounds, breaking all maxBottle bottles resets HitCount and refills the set
		// through AllNewBottle.
		if(HitCount == maxBottle && !isBonus)
		{
			HitCount=0;
			StartCoroutine(AllNewBottle());
		}
		
		//Logic for Force shield
		if(HitCount == 5 && !isBonus)
		{
			
			// While exactly five bottles are broken, any Shield(Clone) in the scene is removed
			// every frame.
			GameObject shieldObj = GameObject.Find("Shield(Clone)");
			
			if(shieldObj!=null)
			{
				Destroy(shieldObj);
			}
			
		}
		
		
		if(isShield)
		{
			if( Time.time - lastShieldTime > shieldInterval && !istimeup)
			{
				// Later gaps are drawn from 15 to 29 seconds, since integer Range excludes 30.
				shieldInterval = UnityEngine.Random.Range(15,30);
				CreateShield();
				lastShieldTime = Time.time;
			}
		}
		
		if(isBomb)
		{
			if(Time.time - lastBombTime > BombInterval && !istimeup)
			{
				BombInterval = UnityEngine.Random.Range(15,30);
				CreateBomb();
				lastBombTime = Time.time;
			}
		}
		
		
				
	}
	
	
	//for bonus
	public virtual IEnumerator AllNewBottle()
	{
		// Stars appear at plane index 2, so at least three planes are needed; the bottles reset
		// after a one-second delay.
		Instantiate(stars,BottlePlane[2].transform.position,Quaternion.identity);
		audio.PlayOneShot(starSound);
		
		yield return new WaitForSeconds(1);
		
		for(var i=0;i<maxBottle;i++)
		{
			BootlePattern[i] = UnityEngine.Random.Range(0,Bottels.Length);
			BootleHits[i]=false;
			BottlePlane[i].renderer.material.mainTexture = Bottels[BootlePattern[i]];
			
			((BottleColider)BottlePlane[i].GetComponent(typeof(BottleColider))).isBroken = false;
				
		}
	}
	
	public virtual IEnumerator DoInput()
	{
		if(touched)
		{
			touched = false;
			
			// Both touch points are converted at slightly different depths, and then only the x
			// difference is kept. y is zeroed and z fixed at 0.2, so the forward impulse is always
			// 10 after the multiplier of 50.
			touchStart.z = Camera.main.nearClipPlane - 0.1f;
			touchEnd.z = Camera.main.nearClipPlane - 0.08f;
			Vector3 p1 = Camera.main.ScreenToWorldPoint(touchStart);
			Vector3 p2 = Camera.main.ScreenToWorldPoint(touchEnd);
			Vector3 v = p2 - p1;
			v.y = 0;
			v.z = 0.2f;
			
			
			CurrentPlayer.rigidbody.AddForce(v * 50, ForceMode.Impulse);
			CurrentPlayer.rigidbody.AddTorque(10000,0,0);
			
			// Waits 0.7 seconds before flagging a new ball for LateUpdate to spawn.
			yield return new WaitForSeconds(0.7f);
			
			CreatePlayer();
			
			}
			
		// On the first call, any release starts the round clock, even without a grabbed ball.
		if(!gameStart)
		{
			gameStart = true;
			endTime = Time.realtimeSinceStartup+timelimit;
		}
		
		
		
		
	}
	
	public virtual void CreatePlayer()
	{
		ForceAdded = true;
		
		
		
	}
	
	
	// update called last
	public virtual void LateUpdate()
	{
		// Spawning here, after the frame's Update work, creates one ball for each time ForceAdded
		// is set.
		if(ForceAdded)
		{
			ForceAdded = false;
			Instantiate(Player,SpwanPoint.position,Quaternion.identity);
		}
	}
}

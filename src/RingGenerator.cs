/*
 * Runs one round. Start spawns RingsCount rings and sets a countdown that shrinks as the stored
 * "Player Score" grows. FixedUpdate updates the countdown, returns rings that stray beyond
 * GameFieldSize to StartPt, and counts destroyed rings, adding time when that count rises. OnGUI
 * draws the ring tally, the shove buttons from MenuPublic and the timer, then either the lose
 * screen (time out with rings left) or the win screen. Progress lives in PlayerPrefs keys also
 * read by Wizard and rollScript, and both end screens reload "TestLevel".
 */
using UnityEngine;
using System.Collections.Generic;

public class RingGenerator : MonoBehaviour {

	public GameObject StartPt;
	public int FrozenRingsCount;
	public float Impuls;
	public GameObject[] RingPrefab;
	public float Scatter;
	public int RingsCount;
	private int PrewRingsCount;
	private GameObject[] Rings;
	public float GameFieldSize;
	private int DestrRings;
	public Vector2 LabelDistans;
	public Vector2 RSize;
	public Vector2 Rpos;
	public Texture2D NegativTexture;
	public Texture2D PositiveTexture;
	private float MaxTime;
	private float Timer;
	private float StartTime;
	public Vector2 TimerPos;
	public Texture2D TimerFonLabel;
	public List<MenuPublicBehavior> MenuPublic = new List<MenuPublicBehavior>();

	private GUIStyle style = new GUIStyle();
	public float FontPercentSize;
	public AudioClip StartBlizzardSound;
	public GameObject[] FinalColliders;
	public GameObject FinalFrozenEffect;
	public GameObject FrozenEffectPosition;
	public Texture2D ReplayIcon;
	public float IconSize;
	public Texture2D NextIcon;
	public Texture2D NextLabel;
	public AudioClip VictorySound;

	private bool StartBlizzardEffect = true;
	private bool frozen = false;
	private bool PlayHoHoHo = true;

	public Vector2 NextButtonPosition;
	public float NextButtonSize;
	public Vector2 NextLabelSize;

	private bool StartWait;
	private float StartWaitTime;

	private bool nextLvl;

	public Texture2D RateLabel;
	public Texture2D RateYesTexture;
	public Texture2D RateNoTexture;
	// Use this for initialization
	void Start ()
	{
		// Time.timeScale keeps its value across LoadLevel, so this undoes the pause set by a
		// previous round's end screen.
		Time.timeScale = 1;
		StartWait = false;
		// Worked example: a stored score of 2 gives 141 - 20 = 121 seconds; a score of 15 gives
		// -9, which FixedUpdate clamps to 0 at once.
		Timer = 141 - PlayerPrefs.GetInt("Player Score")*10;
		MaxTime = Timer;
		StartTime = Time.time;
		Rings = new GameObject[RingsCount]; 
		// The loop is one-based, so each ring goes in Rings[i-1]. Integer Random.Range(0,3)
		// excludes 3, so only the first three RingPrefab entries are used. Rings spread ±Scatter
		// in x and ±Scatter/4 in y at StartPt's depth.
		for (int i=1; i<=RingsCount; i++)
		{
				GameObject vRing;
				Vector3 Pos = new Vector3(Random.Range(-Scatter, Scatter), Random.Range(-Scatter/4, Scatter/4), StartPt.transform.position.z); 
				int ind = Random.Range(0,3);
				vRing = Instantiate(RingPrefab[ind], Pos, Random.rotation) as GameObject; 
				vRing.rigidbody.AddForce(StartPt.transform.position*Impuls);
				Rings[i-1] = vRing;
		}
	}
	
	void FixedUpdate ()
	{
		// Timer is recomputed from MaxTime every step, so raising MaxTime below extends the
		// remaining time directly.
		Timer = MaxTime-(Time.time-StartTime);

		if(Timer <= 0){
			Timer = 0;
		}
// Regeneration of Ring (If fly into light)
		DestrRings = 0;
		// Unity's overloaded == makes a destroyed ring compare equal to null, so null entries
		// count as cleared rings.
		foreach(GameObject Ring in Rings){
			if(Ring != null){
				if(Vector3.Distance(transform.position,Ring.transform.position)>GameFieldSize)
				{
					Ring.transform.position = StartPt.transform.position;
				}
			} else {
				DestrRings ++;
			}
		}
		// Comparing with the previous step's count grants 5 seconds once per step in which the
		// count rose; two rings destroyed in the same step still add only 5.
		if (DestrRings > PrewRingsCount){
			MaxTime += 5;
		}
		PrewRingsCount = DestrRings;
	}

	void OnGUI(){
		// All layout values are screen percentages: 10 on a 1080-pixel-tall screen is 108 pixels.
		float prscH = Screen.height/100f; // Pers per Pixel
		float prscW = Screen.width/100f; // Pers per Pixel
		// Ring Label

		for(int i=1; i<=RingsCount; i++){
			// The first DestrRings icons show PositiveTexture and the rest NegativTexture, each
			// offset by LabelDistans times its one-based index.
			if(i <= DestrRings){
				GUI.Label(new Rect(Rpos.x*prscW+LabelDistans.x*prscW*i,Rpos.y*prscH+LabelDistans.y*prscH*i,RSize.x*prscW,RSize.x*prscH), PositiveTexture);
			} else {
				GUI.Label(new Rect(Rpos.x*prscW+LabelDistans.x*prscW*i,Rpos.y*prscH+LabelDistans.y*prscH*i,RSize.x*prscW,RSize.x*prscH), NegativTexture);
			}
		}
		//SNOW CANNON
		foreach(MenuPublicBehavior MenuEl in MenuPublic)
		{
			// A click counts only while unpaused and once shootSpeed seconds have passed since
			// this button's lastShotTime.
			if (GUI.Button(new Rect(MenuEl.pos.x*prscW,MenuEl.pos.y*prscH,MenuEl.Size.x*prscW,MenuEl.Size.x*prscH), new GUIContent(MenuEl.ButtonTexture), style) && Time.timeScale != 0 && Time.time > (MenuEl.lastShotTime + MenuEl.shootSpeed))
			{
				// Each of three passes pushes every live ring away from StartPoint with strength
				// bulletImpulse / distance / ForceDistans. Because ii/2 is integer division and
				// integer Range excludes its maximum, ForceDistans is 1 in pass 1, 1 or 2 in pass
				// 2, and 2 or 3 in pass 3.
				for(int ii=1; ii<=3; ii++){
					foreach(GameObject Ring in Rings){
						if(Ring != null){
							float ForceDistans = ii+Random.Range(-ii/2,ii/2);
							float Distans = Vector3.Distance(Ring.transform.position,MenuEl.StartPoint.transform.position);
							// Jitter of ±Scater in x and y, and a quarter of that in z, is added
							// before normalizing, so each push direction wobbles.
							Vector3 Scatter = new Vector3(Random.Range(-MenuEl.Scater, MenuEl.Scater), Random.Range(-MenuEl.Scater, MenuEl.Scater), Random.Range(-MenuEl.Scater/4, MenuEl.Scater/4));
							Vector3 shootDirection = (Ring.transform.position - MenuEl.StartPoint.transform.position + Scatter).normalized;
							Ring.rigidbody.AddForce(shootDirection*(MenuEl.bulletImpulse/Distans/ForceDistans), ForceMode.Impulse);
						}
					}
				}
				GameObject clone = Instantiate(MenuEl.EffectToPlay, MenuEl.StartEffectPoint.transform.position, MenuEl.StartEffectPoint.transform.rotation) as GameObject;
				Destroy(clone, 2);
				MenuEl.AnimatedObject.animation.Play("PUSH");
				if(AudioListener.volume != 0){audio.PlayOneShot(MenuEl.Sound);}
				MenuEl.lastShotTime = Time.time;
			}
		}

		// Timer
		style.fontSize = (int)(FontPercentSize*prscH);
		// Text fades from white toward red as time runs out; green and blue equal Timer/MaxTime,
		// so 30 of 120 seconds left gives 0.25.
		style.normal.textColor = new Color(1, Timer/MaxTime, Timer/MaxTime, 1);
		style.alignment = TextAnchor.MiddleCenter;
		GUI.Label(new Rect((TimerPos.x-8)*prscW, (TimerPos.y-8)*prscH, 18*prscW, 18*prscH), new GUIContent(TimerFonLabel),style);
		GUI.Label(new Rect(TimerPos.x*prscW,TimerPos.y*prscH, 1*prscW, 1*prscH), ((int)Timer).ToString(),style);
		// TempLabel
		if(Time.time-StartTime < 1){
			style.fontSize =(int)(50f*prscH);
			if(StartBlizzardEffect){
				if(AudioListener.volume != 0){AudioSource.PlayClipAtPoint(StartBlizzardSound, new Vector3(0,0,6));}
				StartBlizzardEffect = false;
			}
			GUI.Label(new Rect(50*prscW, 50*prscH, 1*prscW, 1*prscH), (- PlayerPrefs.GetInt("Player Score") - 1).ToString() + "°C",style);
		}
		//Lose
		if(Timer <= 0 & DestrRings < RingsCount){
			foreach(GameObject Coll in FinalColliders){
				Destroy(Coll);
			}
			GameObject freeze;
			PlayerPrefs.SetInt("Player Score", 0);
			PlayerPrefs.SetInt("Wizzard Count", 0);
			if(!frozen){
				freeze = Instantiate(FinalFrozenEffect, FrozenEffectPosition.transform.position, FrozenEffectPosition.transform.rotation) as GameObject;
				freeze.transform.parent = transform.parent;
				Destroy (freeze,120);
			}
			frozen = true;

			// A score of 14 starts the round at 1 second, which keeps MaxTime under 10 until two
			// rings are cleared. Such a loss also plays VictorySound once and shows the greeting.
			if(MaxTime < 10){
				if(PlayHoHoHo){
					if(AudioListener.volume != 0){audio.PlayOneShot(VictorySound);}
					PlayHoHoHo = false;
				}
				GUI.Label(new Rect(50*prscW,30*prscH,1*prscW,1*prscW), "Merry Christmas and Happy New Year!!!",style);
				}
			// StartWaitTime is stamped on the first pass only, and the pause follows 1.5 seconds
			// later. The pause disables the shove buttons and the Wizard and rollScript input that
			// check timeScale.
			if(!StartWait){
				StartWaitTime = Time.time;
				StartWait = true;
			} else
			{
				if(Time.time-StartWaitTime >= 1.5){
					Time.timeScale = 0;
				}
			}
			// Replay
			if (GUI.Button(new Rect((50-IconSize/2)*prscW,(50-IconSize/2)*prscH,IconSize*prscW,IconSize*prscW), new GUIContent(ReplayIcon),style)){
				Application.LoadLevel ("TestLevel");
			}
			//Win
} else if(DestrRings >= RingsCount){
	if(PlayHoHoHo){
		if(AudioListener.volume != 0){audio.PlayOneShot(VictorySound);}
		PlayHoHoHo = false;
	}
			Time.timeScale = 0;
			// The rating prompt appears only if the score is above 2, no rating was given and
			// RatingRepeat exceeds 3. No resets RatingRepeat to 0, so the prompt returns after
			// four more advances. Yes stores Rating 1, which Wizard adds to its count. Otherwise
			// nextLvl is set straight away.
			if(PlayerPrefs.GetInt("Player Score") > 2 & PlayerPrefs.GetInt("Rating") == 0 & PlayerPrefs.GetInt("RatingRepeat") > 3){
				GUI.Label(new Rect(40*prscW,40*prscH,20*prscW,20*prscH), RateLabel);
				if(GUI.Button(new Rect(58*prscW,50*prscH,8*prscW,8*prscW), new GUIContent(RateYesTexture),style)){
				PlayerPrefs.SetInt("Rating",1);
				nextLvl = true;
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.ringgame");
			}
				if(GUI.Button(new Rect(34*prscW,50*prscH,8*prscW,8*prscW), new GUIContent(RateNoTexture),style)){
					PlayerPrefs.SetInt("RatingRepeat", 0);
				nextLvl = true;
			}
			} else {
				nextLvl = true;
			}
			// NextLabel
			if(PlayerPrefs.GetInt("Wizzard Count") < 5 &  nextLvl == true){GUI.Label(new Rect(25*prscW,25*prscH,50*prscW,50*prscH), NextLabel);}
			// NextButton
			if(nextLvl && GUI.Button(new Rect((NextButtonPosition.x-NextButtonSize/2)*prscW,(NextButtonPosition.y-NextButtonSize/2)*prscH,NextButtonSize*prscW,NextButtonSize*prscW), new GUIContent(NextIcon),style)){
				// Advancing raises the score, which gives a shorter next timer and a colder label.
				// It also counts toward the rating prompt and adds a wizard, capped at five,
				// before reloading.
				PlayerPrefs.SetInt("Player Score",PlayerPrefs.GetInt("Player Score")+1);
				PlayerPrefs.SetInt("RatingRepeat",PlayerPrefs.GetInt("RatingRepeat")+1);
				if(PlayerPrefs.GetInt("Wizzard Count") < 5){
					PlayerPrefs.SetInt("Wizzard Count",PlayerPrefs.GetInt("Wizzard Count")+1);
				}
				Application.LoadLevel ("TestLevel");
				frozen = false;
			}
		}
	}
}

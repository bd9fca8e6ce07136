/*
 * Drives the camera rig and two touch controls. FixedUpdate eases the rotation toward a tilt from
 * the accelerometer, or from the Horizontal axis when that reads zero. It also shakes the position
 * for JoltTime after the vibration button. After a delay that shortens with the stored score, it
 * spawns a frost particle under FrozenPos. The blow button in OnGUI clears the frost, and frost
 * left longer than FrozenMaxTime is cleared the same way automatically.
 */
using UnityEngine;

public class rollScript : MonoBehaviour {
// Camera animation 
	public float smooth = 2.0f;
	public float tiltAngle = 30.0f;
	public float JoltAmplitude = 0.5f;
	public float JoltTime = 0.1f;
// Camera animation 
 	 
	private float StartJolt;
	public Texture2D VibrationTexture;
	public AudioClip VibroSound;
	public Texture2D BlowTexture;
	public Vector2 Position;
	public Vector2 Size;

	private bool Brrr = false;
	private bool Frozen = false;
	public float FrozenMinTime;
	public GameObject FrozenParticle;
	public GameObject FrozenPos;
	private GameObject ParticleToPlay;
	private float StartFrozenTime;
	public GameObject BlowParticleEffect;
	public GameObject BlowStartPoint;
	public float FrozenMaxTime;
	private GUIStyle style = new GUIStyle();
	public GameObject[] FinalColliders;
	public Texture2D ReplayIcon;
	public float ReplySize;


	void Start () {
		StartJolt = Time.time;
		StartFrozenTime = Time.time;
	}

	void FixedUpdate () {
// Camera animation 
		float tilt = Input.acceleration.x;
		if(tilt == 0){
			tilt = Input.GetAxis ( "Horizontal" ) * tiltAngle;
		}
		if(Input.acceleration.x != 0){
			tilt = Input.acceleration.x * tiltAngle;
		}

		// Yaw is a fifth of the roll. With tiltAngle 30 and acceleration.x 0.5, tilt is 15, giving
		// 15 degrees of roll and 3 of yaw, and Slerp by deltaTime*smooth eases toward that.
		Quaternion target = Quaternion.Euler ( 0, tilt/5, tilt );
		transform.rotation = Quaternion.Slerp ( transform.rotation, target, Time.deltaTime * smooth );

		if(Brrr){
			if(Time.time-StartJolt <= JoltTime){
			Vector3 Jolt = new Vector3(Random.Range(-JoltAmplitude,JoltAmplitude),Random.Range(-JoltAmplitude,JoltAmplitude),Random.Range(-JoltAmplitude,JoltAmplitude));
			// Slerp with t = 1 returns its target, so the position jumps to a new random offset
			// within ±JoltAmplitude per axis each step.
			transform.position = Vector3.Slerp(transform.position, Jolt, 1);
			}
		}
		// VIBRO JOLT
		if((Time.time-StartJolt) > JoltTime){
			transform.position = Vector3.Slerp(transform.position, Vector3.zero, 1);
			Brrr = false;
			StartJolt = Time.time;
		}

		// Dividing by score+1 shortens the wait: FrozenMinTime 20 at score 3 gives 5 seconds.
		if(Time.time-StartFrozenTime > FrozenMinTime/(PlayerPrefs.GetInt("Player Score")+1) && Frozen == false){
				ParticleToPlay = Instantiate(FrozenParticle, FrozenPos.transform.position, FrozenPos.transform.rotation) as GameObject; 
				ParticleToPlay.transform.parent = FrozenPos.transform;
				Frozen = true;
			StartFrozenTime = Time.time;
		}
		// While not frozen, the last frost particle is scheduled for removal after one second, so
		// clearing frost takes it off screen.
		if(Frozen == false){
			Destroy(ParticleToPlay,1);
		}
	}

	void OnGUI(){
		// Prosent per pixel Horizontal and Vertical 
		float prscH = Screen.height/100f;
		float prscW = Screen.width/100f;

		//Blow 
		style.alignment = TextAnchor.MiddleCenter;
		// The blow button mirrors the vibration button across the screen; its left edge sits at
		// 100 - Position.x percent minus its width.
		if (GUI.Button(new Rect((100-Position.x)*prscW - Size.x*prscW,Position.y*prscH,Size.x*prscW,Size.y*prscH), new GUIContent(BlowTexture),style) && Time.timeScale != 0){
			GameObject clone = Instantiate(BlowParticleEffect, BlowStartPoint.transform.position, BlowStartPoint.transform.rotation) as GameObject;
			Destroy(clone, 2);
			// Restarting the delay only when frost is present keeps taps on a clear screen from
			// postponing the next frost.
			if(Frozen){StartFrozenTime = Time.time;}
			Frozen = false;
		}
		//Vibration
		if (GUI.Button(new Rect(Position.x*prscW,Position.y*prscH,Size.x*prscW,Size.y*prscH), new GUIContent(VibrationTexture),style) && Time.timeScale != 0){
			Brrr = true;
			StartJolt = Time.time;
			if(AudioListener.volume != 0){audio.PlayOneShot(VibroSound);}
		}
		if(Frozen == true && Time.time-StartFrozenTime > FrozenMaxTime){
			GameObject clone = Instantiate(BlowParticleEffect, BlowStartPoint.transform.position, BlowStartPoint.transform.rotation) as GameObject;
			Destroy(clone, 2);
			Frozen = false;
			StartFrozenTime = Time.time;
		}
	}


}

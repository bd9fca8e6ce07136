/*
 * Shows MaxWizards icons, filled up to the stored "Wizzard Count" plus "Rating", and lets the
 * player spend one with a click. A 10-unit raycast against mask destroys the hit object, spawns
 * DestroyEffect for two seconds and lowers the stored count. OnGUI arms the click through Destr
 * whenever the count is positive, and Update disarms it after each use until the next GUI pass.
 */
using UnityEngine;

public class Wizard : MonoBehaviour {

	public Vector2 Size;
	public Vector2 pos;
	public Texture2D WizzardIcon;
	public Texture2D NoWizzardIcon;
	private bool Destr;
	public GameObject DestroyEffect;
	private int WizardCount;
	public LayerMask mask;
	public int MaxWizards = 5;
	public Vector2 Distans;

	// Use this for initialization
	void Start () {
		Destr = false;
	}

	void OnGUI(){
		float prscH = Screen.height/100f; // Pers per Pixel
		float prscW = Screen.width/100f; // Pers per Pixel

		for(int i=1; i <= MaxWizards; i++){
			if(i <= WizardCount){
				GUI.Label(new Rect(pos.x*prscW - Distans.x*prscW*(i-1),pos.y*prscH - Distans.y*prscH*(i-1),Size.x*prscW,Size.x*prscH),WizzardIcon);
			} else {
				GUI.Label(new Rect(pos.x*prscW - Distans.x*prscW*(i-1),pos.y*prscH - Distans.y*prscH*(i-1),Size.x*prscW,Size.x*prscH),NoWizzardIcon);
			}
			if(WizardCount > 0){
			Destr = true;
		}
		}
	}

	void Update () {
		// Reading PlayerPrefs every frame picks up changes RingGenerator makes between rounds.
		WizardCount = PlayerPrefs.GetInt("Wizzard Count") + PlayerPrefs.GetInt("Rating");
		if(Destr && Time.timeScale != 0 && Input.GetMouseButtonDown(0))
		{
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray, out hit, 10, mask.value))
			{			
				if(hit.transform.gameObject){
					GameObject clone = Instantiate(DestroyEffect, hit.transform.position, hit.transform.rotation) as GameObject;
					Destroy(clone,2);
					Destroy(hit.transform.gameObject);
					Destr = false;
					PlayerPrefs.SetInt("Wizzard Count",PlayerPrefs.GetInt("Wizzard Count") - 1);
				}
			}
		}
	}
}

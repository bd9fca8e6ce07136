/*
 * Tracks objects that enter this trigger and removes them once they settle near ExitPoint.
 * OnTriggerEnter records the newest object and the entry time. FixedUpdate moves that object into
 * one of eight slots. After MaxEntryTime has passed since the latest entry, it destroys each
 * slotted object still within MaxDistans of ExitPoint and shows ExitEffect for two seconds.
 */
using UnityEngine;

public class ExitScript : MonoBehaviour {

	private float EntryTime;
	public float MaxEntryTime;

	public GameObject ExitPoint;
	public float MaxDistans;
	public GameObject ExitEffect;

	private GameObject EntryRing;
	private GameObject[] EntryRings = new GameObject[8];
	
	// Use this for initialization
	void Start () {
		EntryTime = 0;
		for (int i = 0; i <= 2; i++) {
			EntryRings[i] = null;
		}
	}
	
	void FixedUpdate () {
		if(EntryRing != null){
			// The pending object takes the first slot that is empty or holds an object MaxDistans
			// or farther from ExitPoint. If all eight hold near objects, it stays pending for the
			// next step.
			for (int i = 0; i <= 7 && EntryRing != null; i++) {
					if(EntryRings[i] != null){
						if(Vector3.Distance(EntryRings[i].transform.position,ExitPoint.transform.position) >= MaxDistans){
						EntryRings[i] = EntryRing;
						EntryRing = null;
				}
			}
			else {
					EntryRings[i] = EntryRing;
					EntryRing = null;
			}
		}
		}
		for (int i=0; i <= 7; i++) {
			// The timer runs from the latest entry, so each new arrival postpones removal; with
			// MaxEntryTime 1 and an entry at 10.0, removal starts at 11.0.
			if(Time.time-EntryTime >= MaxEntryTime){
				if(EntryRings[i] != null){ 
					if(Vector3.Distance(EntryRings[i].transform.position,ExitPoint.transform.position) < MaxDistans){	
						Destroy(EntryRings[i]);
						EntryRings[i] = null;
						GameObject clone = Instantiate(ExitEffect, transform.position, transform.rotation) as GameObject;
						Destroy(clone,2);
				}
			}
		}
	}
		if (Time.time-EntryTime > MaxEntryTime*3){
			for (int i=0; i <= 7; i++) {
				if(EntryRings[i] != null){ 
					if(Vector3.Distance(EntryRings[i].transform.position,ExitPoint.transform.position) < MaxDistans){	
						Destroy(EntryRings[i]);
						GameObject clone = Instantiate(ExitEffect, transform.position, transform.rotation) as GameObject;
						Destroy(clone,2);
					}
				} else {
					EntryRings[i] = null;
				}
			}
		}
	}
	
		void OnTriggerEnter (Collider other) {
		EntryRing = other.gameObject;
		EntryTime = Time.time;
	}
}

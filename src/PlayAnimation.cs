using UnityEngine;

public class PlayAnimation : MonoBehaviour {

	public float ChancePercent;
	public float TimeWait;
	private float AnimTime;

	// Use this for initialization
	void Start () {
		// Integer range 1 to 4, so the start animation plays with a one in four chance.
		if(Random.Range(1,5) == 1){
			animation.Play("Move");
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Every TimeWait seconds the move animation is tried once, with a ChancePercent in 100
		// chance.
		if(Time.time-AnimTime > TimeWait){
			if(Random.Range(0f,100f) < ChancePercent){
				animation.Play("Move");
			}
			AnimTime = Time.time;
		}
	}
}

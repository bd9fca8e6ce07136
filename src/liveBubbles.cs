/*
 * Once more than MinTime has passed, each of the first BubblesPointsCount points has a
 * one-in-three chance (integer Range 1 to 3) to spawn a BubblesPlayEffect copy that is destroyed
 * after one second.
 */
using UnityEngine;

public class liveBubbles : MonoBehaviour {

	public GameObject[] BubblesPoints;
	public int BubblesPointsCount;
	public float Rand;
	public ParticleSystem BubblesPlayEffect;
	public float MinTime;
	public float MaxTime;
	private float PlayTime;
	
	void Start () {
		PlayTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time-PlayTime > MinTime)
		{
			for (int i=0; i<= BubblesPointsCount-1; i++)
			{
				if(Random.Range(1,4)==1){
					ParticleSystem clone = Instantiate(BubblesPlayEffect, BubblesPoints[i].transform.position, BubblesPoints[i].transform.rotation) as ParticleSystem;
					if(clone != null){Destroy(clone.gameObject,1);}
				}
			}
			// PlayTime advances by Rand/2 to Rand rather than jumping to the current time. If that
			// step is shorter than the lag, bursts repeat on following frames until it catches up.
			PlayTime += Random.Range(Rand/2,Rand);
		}
	}
}

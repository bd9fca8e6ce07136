/*
 * Serializable settings for one on-screen shove button; RingGenerator lays it out in screen
 * percentages and rate-limits it through shootSpeed and lastShotTime.
 */
using UnityEngine;

[System.Serializable]
public  class MenuPublicBehavior{
	public Vector2 Size;
	public Vector2 pos;
	public Texture2D ButtonTexture;
	public GameObject StartPoint;
	public GameObject StartEffectPoint;
	public float bulletImpulse;
	public float shootSpeed = 0.5f;
	public float Scater;
	public float lastShotTime;
	public GameObject EffectToPlay;
	public GameObject AnimatedObject;
	public AudioClip Sound;
}

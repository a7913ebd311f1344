/*
 * Drives one AudioSource for the vehicle sound. Start and stop cues play as one-shots, and Update
 * calls PlayFlat once Time.time passes waitTime, which then loops either the boosting clip or
 * trapar1. fadeOut being true means the engine loop is off, and isBoosting takes priority over it
 * for the looping clip.
 */
using UnityEngine;

[System.Serializable]
public class traparAudio : MonoBehaviour {
	
	private	float	fadeoutTimer;
	private	bool	fadeOut			=	true;
	private	float	fadeTime;
	private	float	updateTimer;
	
	public	AudioClip	brownnoise;
	public	AudioClip	trapar1;
	public	AudioClip	trapar2;
	public	AudioClip	trapar3;
	public	AudioClip	turn1;
	public	AudioClip	turn2;
	public	AudioClip	pitch1;
	public	AudioClip	pitch2;
	public	AudioClip	wind1;
	public	AudioClip	wind2;
	public 	AudioClip	startTrapar;
	public AudioClip	stopTrapar;
	public AudioClip  boostStart;
	public AudioClip  boosting;
	
	private bool		isBoosting		=	false;
	
	public float		playerVeloc		=	0.25f;
	private float flatTimeout;
	private float flatTimer;
	private float turnTimeout;
	private float turnTimer;
	private float waitTime;
	
	
	public void StartBoost( )
	{
		if (isBoosting)
			return;
			
		isBoosting = true;
		
		audio.PlayOneShot(boostStart);
		
		// The boost loop is held back half a second so boostStart can be heard first.
		waitTime = Time.time + 0.5f;
	
	}
	
	public void StopBoost( )
	{
		// Stop halts the whole source, so the boost loop ends along with any one-shot still
		// playing.
		if (isBoosting)
			audio.Stop();
			
		isBoosting = false;
	}
	
	public void StopTrapar( float loudness)
	{
		// Only acts while the engine loop is on, so repeated calls play the stop cue once; a
		// running boost loop is left playing.
		if (!fadeOut)
		{
			if (!isBoosting)
				audio.Stop();
				
			fadeOut	=	true;
			audio.PlayOneShot(stopTrapar);
		}
	}
	
	public void PlayTrapar()
	{
		if (fadeOut)
		{
			fadeOut	=	false;
			
			if (!isBoosting)
				audio.Stop();
			
			// The loop starts halfway through the startTrapar cue, so the two overlap.
			waitTime = Time.time + startTrapar.length/2;
			audio.PlayOneShot(startTrapar);
		}
	}
	
	// Update is called once per frame
	public void Update () {

	
		// Pitch follows Time.timeScale, so slow motion lowers the sound.
		audio.pitch = 1.0f * Time.timeScale;
		
		
		if (Time.time - waitTime > 0.0f)
			PlayFlat();
		
	
	}
	
	public void PlayFlat()
	{
		if (isBoosting)
			audio.clip = boosting;
		else if (!fadeOut)
			audio.clip = trapar1;
			
		audio.loop = true;
		
		// If neither the engine nor boost is on, no clip is chosen and nothing is started.
		if (!audio.isPlaying)
			if (!fadeOut || isBoosting)
				audio.Play();
	
	}

	public void Turn()
	{
		// The int overload of Random.Range excludes its upper bound, so this yields 1 or 2.
		int randNum = Random.Range (1,3);
		
		// Limits turn sounds to at most one every half second.
		if (Time.time - turnTimer > 0.5f)
		{
			switch (randNum)
			{
				case 1:
				
					audio.PlayOneShot(turn1);
					turnTimeout = turn1.length;
				break;
				case 2:
				
					audio.PlayOneShot(turn2);
					turnTimeout = turn2.length;
				break;
				default:
	
					audio.PlayOneShot(turn1);
					turnTimeout = turn1.length;
				break;
			}
		
			turnTimer = Time.time;
		}
		
	}
	
	/// <summary>
	/// Unlike Turn, this has no rate limit, so each call plays a clip.
	/// </summary>
	public void PitchTurn()
	{
		int randNum = Random.Range (1,3);
		
		switch (randNum)
		{
			case 1:
			
				audio.PlayOneShot(turn1);
			break;
			case 2:
			
				audio.PlayOneShot(turn2);
			break;
			default:

				audio.PlayOneShot(turn1);
			break;
		}
	}
}

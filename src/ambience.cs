/*
 * Plays one-shot cues and server-driven background music. The server picks a track, starts it
 * silently and fades it in, then tells the other peers the track index so they fade in the same
 * clip; stopping fades out on all peers the same way. Fades are repeating invokes that move volume
 * toward 0 or maxVol, and each new fade cancels the previous one first.
 */
using UnityEngine;

[System.Serializable]
public class ambience : MonoBehaviour {

	public AudioClip e7Break;
	public AudioClip swellActivate;
	public AudioClip ambience1;
	public AudioClip dramaticEmph;
	
	//music stuff
	public AudioClip[] musics;
	/// <summary>
	/// Static handle used by the static helpers; set in Awake.
	/// </summary>
	public static ambience thisScript;
	
	private float playTime = 0;
	private float lastPlay;
	private float maxVol = 0.25f;
	
	void Awake()
	{
		thisScript = this;
	}
	
	public void PlayBreak()
	{
		this.audio.PlayOneShot( e7Break );
	}
	
	public static void ActivateSeventhSwell()
	{
		// Uses RPCMode.All, so the caller hears it through its own RPC as well.
		thisScript.networkView.RPC("PlaySeventh" , RPCMode.All);
	}
	
	[RPC]
	public void PlaySeventh()
	{
		this.audio.PlayOneShot( swellActivate );
	}
	
	public void PlayDramatic()
	{
		// Plays locally, then sends to Others only, so no peer plays it twice.
		audio.PlayOneShot( dramaticEmph );
		this.networkView.RPC("NetDramatic" , RPCMode.Others);
	}
	
	[RPC]
	public void NetDramatic()
	{
		audio.PlayOneShot( dramaticEmph );
	}
	
	public static void StopMusicStat()
	{
		thisScript.StopMusic();
	}
	
	[ContextMenu("Stop Musics")]
	public void StopMusic()
	{
		// Only the server can start a stop; clients fade through NetStopMusic.
		if(!Network.isServer) return;
		
		CancelInvoke();
		InvokeRepeating("FadeMusicOut" , 0.01f , 0.01f);
		
		this.networkView.RPC("NetStopMusic" , RPCMode.Others);
	}
	
	[RPC]
	public void NetStopMusic()
	{
		CancelInvoke();
		InvokeRepeating("FadeMusicOut" , 0.01f , 0.01f);
	}
	
	public static void PlayMusic()
	{
		thisScript.LotsOfKills();
	}
	
	//plays a music
	[ContextMenu("Play Musics")]
	public void LotsOfKills()
	{		
		if(!Network.isServer)
		{
			if(DebugConsole.debugMode) DebugConsole.Message("aren't server for music");
			return;
		}
			
		// A track already playing is never interrupted.
		if( audio.isPlaying)
		{
			if(DebugConsole.debugMode) DebugConsole.Message("something's already playing");
			return;
		}
		
		// The integer Random.Range excludes its maximum, so the index stays within musics.
		var playIndex = Mathf.RoundToInt( Random.Range(0, musics.Length) );
		audio.clip = musics[playIndex];
		
		audio.Play();
		// Starts silent so the fade-in controls how loud it gets.
		audio.volume = 0;
		
		// Clears any running fade so in and out never run together.
		CancelInvoke();
		InvokeRepeating("FadeMusicIn" , 0.01f , 0.01f);
		
		playTime = musics[playIndex].length;
		
		this.networkView.RPC("NetLotsOfKills" , RPCMode.Others, playIndex);
	}
	
	[RPC]
	public void NetLotsOfKills(int index)
	{
		CancelInvoke();
		audio.volume = 0;
		InvokeRepeating("FadeMusicIn" , 0.01f , 0.01f);
		// Clients play the clip as a one-shot; the source volume still scales it, so the fade
		// applies.
		audio.PlayOneShot(musics[index]);
	}
	
	//works for playMusic and stopmusic
	
	public void FadeMusicIn()
	{
		// Each tick adds half of deltaTime times maxVol; with deltaTime 0.02 and maxVol 0.25 that
		// is 0.0025.
		audio.volume += Time.deltaTime / 2 * maxVol;
		audio.volume = Mathf.Clamp(audio.volume, 0 , maxVol);
	}
	
	public void FadeMusicOut()
	{		
		audio.volume -= Time.deltaTime / 2 * maxVol;
		audio.volume = Mathf.Clamp(audio.volume, 0 , maxVol);
		
		// Below 0.01 the fade ends and the source stops.
		if(audio.volume <= 0.01f) 
		{
			playTime = 0;
			CancelInvoke();
			audio.Stop();
		}
	}
	
	public static float GetVolume()
	{
		return thisScript.maxVol;
	}
	
	public static void SetVolume( float vol )
	{
		// Stored volume is half the input, so 0.5 gives the default 0.25.
		thisScript.maxVol = 0.5f * vol;
	}
}

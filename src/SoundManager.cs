/*
 * Holds the music and effect clips and two audio sources. Music replaces the clip on one source,
 * with looping chosen per track, while effects play overlapping one-shots on the other.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public AudioSource bgmSource;
	public AudioSource seSource;
	public AudioClip[] bgmtrack = new AudioClip[15];
	public AudioClip[] setrack = new AudioClip[14];
	public bool[] bgmloopf = {false, false, true};

	// Use this for initialization
	void Start () {
	
	}
	
	public void bgmPlay(int track, float vol){
		bgmSource.clip = bgmtrack[track];
		bgmSource.volume = vol;
		// bgmloopf is indexed by the same track number as bgmtrack, so a track needs an entry in
		// both arrays.
		bgmSource.loop = bgmloopf[track];
		bgmSource.Play();
	}
	
	public void bgmVolC(float vol){
		bgmSource.volume = vol;
	}
	
	public void bgmStop(){
		bgmSource.Stop();
	}
	
	public bool bgmCheck(){
		return bgmSource.isPlaying;
	}
	
	public void sePlay(int track, float vol){
		// PlayOneShot lets effects overlap each other and the music on the separate seSource.
		seSource.PlayOneShot(setrack[track], vol);
	}
}

/*
 * Plays one-shot sounds and music through the one AudioSource on this object, gated by
 * gameController's soundEnabled and musicEnabled, where 1 means enabled. Sounds and music share
 * that source, so a new clip replaces whatever is playing, and a disabled setting or StopSound
 * mutes the source by setting volume to 0 instead of stopping it.
 */
using UnityEngine;

public class audioController : MonoBehaviour {
	
	/// <summary>
	/// When true, the object survives scene loads so audio continues between scenes.
	/// </summary>
	public bool isGlobal = true;

	public AudioClip buttonClickSound;
	public AudioClip doorTransitionSound;
	public AudioClip bedTransitionSound;
	/// <summary>
	/// Holds the last music clip, first the clip assigned in the editor, then each clip passed to
	/// playMusic.
	/// </summary>
	public AudioClip lastAudioSource;

	AudioSource audioSource;
	gameController GC;

	void Start () {

		if(isGlobal)
			DontDestroyOnLoad (gameObject);

		audioSource = GetComponent<AudioSource> ();
		GC = FindObjectOfType<gameController> ();
		lastAudioSource = audioSource.clip;
	}

	public void playSound (AudioClip clip, bool overlap = false, bool loop = false, bool waitForPlaying = false){

		// A stale gameController, gone with its scene, is found again; nothing plays without one.
		if (GC == null) {
			GC = FindObjectOfType<gameController> ();
			if (GC == null)
				return;
		}

		if (GC.soundEnabled == 1) {
			
			if (audioSource != null) {

				// waitForPlaying is checked first, so it skips the new clip even when overlap is
				// true.
				if (waitForPlaying && audioSource.isPlaying){
					return;
				}
				if (audioSource.isPlaying && overlap == false) {
					audioSource.Stop ();
				}
				audioSource.volume = 1f;
				audioSource.clip = clip;
				audioSource.loop = loop;
				audioSource.Play ();
			}
		} else {
			if (audioSource != null) {
				// Muting silences music too, since it uses the same source.
				audioSource.volume = 0f;
			}
		}
	}

	public bool isPlayed(){
		if (audioSource == null) {
			audioSource = GetComponent<AudioSource> ();
		}
		return audioSource.isPlaying;
	}

	public AudioClip getCurrentClip(){
		if (audioSource != null) {
			if (audioSource.clip != null) {
				return audioSource.clip;
			}
		}

		return null;
	}

	public void StopSound(){
		if (audioSource == null) {
			audioSource = GetComponent<AudioSource> ();
		}

		if (audioSource.isPlaying) {
			// Only the volume drops, so the source keeps running and isPlayed still returns true.
			audioSource.volume = 0f;	
		}
	}

	public void playMusic (AudioClip clip, bool loop){
		if (GC == null) {
			GC = FindObjectOfType<gameController> ();
		}

		if (audioSource != null) {
			audioSource.clip = clip;
			audioSource.loop = loop;
			lastAudioSource = clip;

			if (GC.musicEnabled == 1) {
				if (audioSource.isPlaying && audioSource.clip != clip) {
					audioSource.Stop ();
				}

				audioSource.volume = 1f;
				audioSource.Play ();
			} else {
				audioSource.volume = 0f;
			}
		}
	}

	public void playButtonSound(){
		playSound (buttonClickSound);
	}

	public void playTransitionSound(bool isBedTransition = false){
		if (isBedTransition) {
			playSound (bedTransitionSound);
		} else {
			playSound (doorTransitionSound);
		}
	}


}

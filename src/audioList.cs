/*
 * Maps names to audio clips set in the inspector and plays them by name through GC.SAC.playSound,
 * doing nothing when GC, GC.SAC or the name is missing.
 */
using UnityEngine;

public class audioList : MonoBehaviour
{
	
	[System.Serializable]
	public struct AudioSample{
		public string name;
		public AudioClip clip;
	}
	public AudioSample[] samples;
	
	public gameController GC;

	public string usage = "Generic Game Sounds";
	void Start () {
		GC = FindObjectOfType<gameController> ();
	}

	/// <summary>
	/// Linear scan; with duplicate names the first match wins, and -1 means not found.
	/// </summary>
	public int getSoundByName(string soundName){
		for (int i = 0; i <  samples.Length; i++) {
			if(samples[i].name == soundName){
				return i;
			}
		}

		return -1;
	}

	/// <summary>
	/// overlap defaults to true here, unlike playSound's false.
	/// </summary>
	public void playSoundByName(string soundName, bool overlap = true, bool loop = false){
		if (GC == null) {
			return;
		}
		if (GC.SAC == null) {
			return;
		}

		if (getSoundByName (soundName) != -1) {
			GC.SAC.playSound (samples [getSoundByName (soundName)].clip, overlap, loop);
		}
	}
}

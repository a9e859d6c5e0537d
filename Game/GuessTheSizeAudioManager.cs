/*
 * Keeps the guessing game's sound clips on one instance that survives scene loads, reachable
 * through instance or SharedGuessTheSizeAudioManager; playAudio plays one clip at a time on the
 * attached AudioSource.
 */
using UnityEngine;

public class GuessTheSizeAudioManager : MonoBehaviour
{
	
		public AudioClip mGuessGameOverOgg;
		public AudioClip mGuessButtonOgg;
		public AudioClip mGuessWinOgg;
		public AudioClip mGuessLoseOgg;
		public AudioClip mGuessTouchDownOgg;
		
		
		public static GuessTheSizeAudioManager instance;

		void Awake()
		{
			instance = this;
			DontDestroyOnLoad (gameObject);
		}

		public static GuessTheSizeAudioManager SharedGuessTheSizeAudioManager()
		{
			return instance;
		}
		public void playAudio(AudioClip ac)
		{
			// Returning here also skips Stop, so a clip already playing keeps playing while music
			// is off.
			if(!UIGuessManager.SharedUIGuessManager().isMusicOn) return;
			audio.Stop ();
			audio.clip = ac;
			audio.Play ();
		}
		
		
}

/*
 * Holds the music, sound-effect and review settings in a plain, lazily created singleton backed by
 * PlayerPrefs. The first access to Instance loads all three values and writes defaults for any
 * missing keys. Each Change method flips its value and saves it, and the two audio ones also tell
 * the matching controller to apply it.
 */
using UnityEngine;

public class PlayerPrefsController
{
	
	private const string Game_BGMusicState = "Game_BGMusicState";
	private const string Game_SoundEffectState = "Game_SoundEffectState";
	private const string Game_ReviewState = "Game_ReviewState";
	public AudioState bgMusicState; 
	public AudioState soundEffectState;
	public ReviewState reviewState;
	
	private static PlayerPrefsController instance;
	public static PlayerPrefsController Instance
	{
		get
		{
			if(instance==null)
			{
				instance = new PlayerPrefsController();
				instance.GetAllPrefs();
			}
			
			return instance;
		}
	}
	
	/// <summary>
	/// Missing keys are written at once with music on, effects on and review off, so later reads
	/// find them.
	/// </summary>
	private void GetAllPrefs()
	{
		if(PlayerPrefs.HasKey(Game_BGMusicState))
		{
			bgMusicState = (AudioState)PlayerPrefs.GetInt(Game_BGMusicState);
		}
		else
		{
			bgMusicState = AudioState.turnOn;
			PlayerPrefs.SetInt(Game_BGMusicState, (int)bgMusicState);
		}

		if(PlayerPrefs.HasKey(Game_SoundEffectState))
		{
			soundEffectState = (AudioState)PlayerPrefs.GetInt(Game_SoundEffectState);
		}
		else
		{
			soundEffectState = AudioState.turnOn;
			PlayerPrefs.SetInt(Game_SoundEffectState, (int)soundEffectState);
		}

		if(PlayerPrefs.HasKey(Game_ReviewState))
		{
			reviewState = (ReviewState)PlayerPrefs.GetInt(Game_ReviewState);
		}
		else
		{
			reviewState = ReviewState.Off;
			PlayerPrefs.SetInt(Game_ReviewState, (int)reviewState);
		}
		
	}
	
	public void ChangeBgMusicState()
	{
		if(bgMusicState == AudioState.turnOn)
		{
			bgMusicState = AudioState.turnOff;
		}
		else
		{
			bgMusicState = AudioState.turnOn;
		}
		PlayerPrefs.SetInt(Game_BGMusicState,(int)bgMusicState);
        BackgroundMusicController.Instance.CheckBGMusicState();
			

	}
	
	public void ChangeSoundEffectState()
	{ 
		if(soundEffectState == AudioState.turnOn)
		{
			soundEffectState = AudioState.turnOff;
		}
		else
		{
			soundEffectState = AudioState.turnOn;
		}
        Debug.Log(soundEffectState);
        PlayerPrefs.SetInt(Game_SoundEffectState, (int)soundEffectState);


        // EffectMusicController reads soundEffectState back from this instance, so the field must
        // be updated before this call.
        EffectMusicController.Instance.CheckSoundEffectState();


	}
	public void ChangeReviewState()
	{ 
		// Moves only from Off to On; a call when the state is already On changes nothing.
		if(reviewState == ReviewState.Off)
		{
			reviewState = ReviewState.On;
			PlayerPrefs.SetInt(Game_ReviewState, (int)reviewState);
		}


	}
}

using UnityEngine;

//背景音乐控制
public class BackgroundMusicController : MonoBehaviour
{
    private static BackgroundMusicController instance;

    private AudioSource audioSrc;

	/// <summary>
	/// Finds the scene's controller, or creates one. AddComponent runs Awake at once, so the new
	/// component registers itself.
	/// </summary>
	public static BackgroundMusicController Instance
	{
		get
		{
			if(instance == null)
			{
                instance = FindObjectOfType(typeof(BackgroundMusicController)) as BackgroundMusicController;

				if(instance == null)
				{
                    instance = new GameObject("BackgroundMusicController").AddComponent<BackgroundMusicController>();
				}
			}
			return instance;
		}
	}
    void Awake()
    {
        // The first controller survives scene loads, so the music goes on across them.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
            return;
        }
		Setup();
    }
	private void Setup()
	{
        if (audioSrc == null)
        {
            audioSrc = gameObject.GetComponent<AudioSource>();
        }
		if( audioSrc== null)
		{
            audioSrc = gameObject.AddComponent<AudioSource>();
			audioSrc.playOnAwake = false;
			audioSrc.loop = true;
			CheckBGMusicState();
		}
	}
    //播放背景音乐, 正在播放的曲子不重新开始
    public void Play(AudioClip clip)
    {
		if(audioSrc.clip == clip)
		{
			return;
		}
        audioSrc.clip = clip;
        audioSrc.Play();
    }

	public void CheckBGMusicState()
	{
        // Music plays at full volume when on and 0 when off.
        if (PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn)
		{
             audioSrc.volume = 1f;
        }
        else
        {
            audioSrc.volume = 0;
        }
	}
}

/*
 * Plays one-shot sound effects through a single AudioSource that persists across scene loads.
 * Instance returns the scene's controller or creates one. In Awake the first controller keeps
 * itself and any later one destroys itself. Volume follows the effect setting in
 * PlayerPrefsController, and each Play first moves the object to the main camera.
 */
using UnityEngine;

//音效控制
public class EffectMusicController : MonoBehaviour
{
    private static EffectMusicController instance;
    GameObject cameraTemp;

    private AudioSource audioSrc;


	private AudioClip buttonAudioClip;

	public static EffectMusicController Instance
	{
		get
		{
			if(instance == null)
			{
                // When a new controller is created here, AddComponent runs its Awake immediately,
                // which registers it and sets up the AudioSource.
                instance = FindObjectOfType(typeof(EffectMusicController)) as EffectMusicController;
				
				if(instance == null)
				{
                    instance = new GameObject("AudioController").AddComponent<EffectMusicController>();
				}
			}
			return instance;
		}
	}
    void Awake()
    {

        cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
       
        if (instance == null)
        {

            //如果这个音效控制器为空,则分配此组合件一个静态的构件实例参照
            //并设置此音效控制器永不销毁, 切记不要将为空的音效控制器
            //指引到一个无效的实例(因为它将会析构你的游戏)
            //在不希望任何事物销毁这个连接的游戏序列中也不要有多个AudioControl这样有可能对游戏带来很不好的影响
            instance = this;



            DontDestroyOnLoad(gameObject);
			

			buttonAudioClip = (AudioClip)Resources.Load("button_click");
        }
        else if (instance != this)
        {
            //已经有一个音效控制器退出,删除这个组合件元素

            Destroy(gameObject);
            return;
        }
		Setup();










    }
	private void Setup()
	{


        // Reuses an AudioSource already on the object. The volume is set from the saved setting
        // only when a new source has to be added.
        if (audioSrc == null)
        {
            audioSrc = gameObject.GetComponent<AudioSource>();
        }
		if( audioSrc== null)
		{
            audioSrc = gameObject.AddComponent<AudioSource>();


			audioSrc.playOnAwake = false;

			CheckSoundEffectState();
		}
	}
    //播放音效
    public void Play(AudioClip clip)
    {
		// cameraTemp is looked up again whenever this object has no Camera component of its own.
		if(this.camera == null)
		{
			cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		}

		gameObject.transform.position = cameraTemp.transform.position;
        audioSrc.PlayOneShot(clip);
    }

    //结束音效
    public void Stop()
    {
        audioSrc.Stop();
    }

	public void PlayButtonAudio()
	{
		if(this.camera == null)
		{
			cameraTemp = GameObject.FindGameObjectWithTag("MainCamera");
		}

		gameObject.transform.position = cameraTemp.transform.position;
		audioSrc.PlayOneShot(buttonAudioClip);
	}
	public void CheckSoundEffectState()
	{

         
        if (PlayerPrefsController.Instance.soundEffectState == AudioState.turnOn)
		{
             // On means half volume; off sets the volume to 0 rather than skipping playback.
             audioSrc.volume = 0.5f;
        }
        else
        {
            audioSrc.volume = 0;
        }
	}
}

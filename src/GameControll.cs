/*
 * Runs the title screen and the start and end of a run. The title buttons toggle sound, share,
 * open help, or hide the title UI. HelpButton then starts the run by setting GameStart and the
 * background speed, which the spawners and scoring wait on. Again and BackTitle reload the scene,
 * and the static isagain flag survives the reload so Start skips past the title. Update closes the
 * help overlay on a click, keeps the mute icon in line with the saved MusicOff value, and quits on
 * Escape.
 */
using UnityEngine;

public class GameControll : MonoBehaviour
{

    public tk2dUIItem Sound;

	public tk2dUIItem Share;

    public tk2dUIItem help;

    public tk2dUIItem StartButton;
    public tk2dUIItem HelpButton;
    public tk2dUIItem Again;
    public tk2dUIItem BackTitle;
    public tk2dUIItem share;
    public tk2dSprite StartBG;

    public tk2dSprite title;
    public tk2dSprite jCar;
    public tk2dSprite HelpBG;
    public static bool isHelp;
    public static bool isagain;
	public AudioClip InGameMusic;
	public AudioClip TitleMusic;
	public AudioClip ResultMusic;
	public AudioClip EnterMusic;
    void OnEnable()
    {
		
		Sound.OnClick += Sound_Click;

		Share.OnClick +=Share_Click;
		
        help.OnClick += help_Click;

        StartButton.OnClick += StartButton_Click;
        HelpButton.OnClick += HelpButton_Click;
        Again.OnClick += Again_Click;
        BackTitle.OnClick += BackTitle_Click;
        share.OnClick += share_Click;
    }
	public static bool
            GameStart = false;
    void Start()
    {
        GameStart = false;
        isHelp = false;
        
        HelpButton.gameObject.SetActive(false);
        // Again_Click sets isagain just before the reload; clearing it here makes only that one
        // reload skip the title.
        if (isagain == true)
        {
            StartButton_Click();
            isagain = false;
        }
		BackgroundMusicController.Instance.Play(TitleMusic);
       
    }
    void Update()
    {
        // help_Click turns the help button's trigger off while the overlay is shown, and closing
        // the overlay turns it back on.
        if (isHelp == true && Input.GetMouseButton(0))
        {
            iTween.MoveTo(HelpBG.gameObject, new Vector3(0, 19, -8), 0.2f);
            help.GetComponent<BoxCollider>().isTrigger = true;
            isHelp = false;
        }

        // Only the muted icon is set here; Sound_Click sets the other icon.
        if (PlayerPrefs.GetInt("MusicOff") == 1)
        {
            Sound.GetComponentInChildren<tk2dSlicedSprite>().SetSprite("静音");
        }
        if (Input.GetKey(KeyCode.Escape))  
        {  
            Application.Quit();  
        } 
    }

void Sound_Click()
{
		// Background music and effects are switched together, and MusicOff records the new music
		// state for Update.
		if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOn)
		{
			Sound.GetComponentInChildren<tk2dSlicedSprite>().SetSprite("静音");
			SoundSwitch();
			PlayerPrefs.SetInt("MusicOff", 1);
		}
		else if(PlayerPrefsController.Instance.bgMusicState == AudioState.turnOff)
		{
			Sound.GetComponentInChildren<tk2dSlicedSprite>().SetSprite("声音");
			SoundSwitch();
			PlayerPrefs.SetInt("MusicOff", 0);
		}
    }

	void share_Click()
	{
		GetComponent<sharecontroll>().ShareGame2();
	}

	void Share_Click()
	{
		GetComponent<sharecontroll>().ShareGame();
	}
    void help_Click()
    {
        
		iTween.MoveTo(HelpBG.gameObject, new Vector3(0, 0, -8), 0.3f);
			help.GetComponent<BoxCollider>().isTrigger = false;
			isHelp = true;

    }
    void StartButton_Click()
    {
      
		 Sound.gameObject.SetActive(false);
		Share.gameObject.SetActive(false);
        help.gameObject.SetActive(false);
        StartButton.gameObject.SetActive(false);
        StartBG.gameObject.SetActive(false);
        title.gameObject.SetActive(false);
        jCar.gameObject.SetActive(false);
        HelpButton.gameObject.SetActive(true);

		EffectMusicController.Instance.Play(EnterMusic);
    }
    void HelpButton_Click()
    {
        
        // Speed 10 is the base speed: ButtonControll raises it to 15 at score 100, and wudi in
        // CarControll starts from it.
        BackGround.Speed = 10;
        GameStart = true;
        HelpButton.gameObject.SetActive(false);

		BackgroundMusicController.Instance.Play(InGameMusic);
    }
    void Again_Click()
    {
		
		EffectMusicController.Instance.Play(EnterMusic);
        isagain = true;
        Application.LoadLevel("赛车");
        
    }
    public void BackTitle_Click()
    {
		EffectMusicController.Instance.Play(EnterMusic);
        Application.LoadLevel("赛车");
        // Restores normal time in case the call came from the pause menu, where timeScale is 0.
        Time.timeScale = 1f;
    }

	void SoundSwitch()
	{
		EffectMusicController.Instance.PlayButtonAudio();

		PlayerPrefsController.Instance.ChangeBgMusicState();
		PlayerPrefsController.Instance.ChangeSoundEffectState();
	}
}

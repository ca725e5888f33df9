/*
 * Drives the in-game HUD. Its tk2d buttons steer the car between lanes, start a jump, and pause or
 * leave the run. Update raises the score on a timer and switches the roadside sprites once the
 * score reaches 200. Lane, score and jump state are static, so CarControll, ObstructionManager and
 * GameControll can read or reset them, and CarControll ignores obstacles and sea edges while
 * IsJump is true. A jump is requested by setting IsJump; Update then starts the Jump coroutine
 * once, and that coroutine clears the flag when it ends.
 */
using UnityEngine;
using System.Collections;

public class ButtonControll : MonoBehaviour
{
    public tk2dUIItem left;
    public tk2dUIItem right;
    public tk2dUIItem jump;
    public tk2dUIItem Pause;
	public tk2dUIItem BackGame;
	public tk2dUIItem BackTitle;
    public tk2dSprite Car;
    /// <summary>
    /// Lane index of the car; moves target x = lane * 2, so lanes -1, 0 and 1 sit at x = -2, 0 and 2.
    /// It is static so CarControll can reset it to 0 on revive.
    /// </summary>
    public static int lane;
    /// <summary>
    /// Score raised by Update; this class swaps the roadside at 200, and ObstructionManager spawns
    /// faster from 400.
    /// </summary>
    public static int Grade;
    public float time;
    public tk2dSprite leftgrass;
    public tk2dSprite rightgrass;
    public static bool IsJump;
    public int j;
    public int g;
    public int f;
	public tk2dSprite PauseBG;
	public AudioClip MoveMusic;
	public GameObject nullgameobject;
    // Use this for initialization

    void Awake()
    {
    
            
			iTween.MoveTo(nullgameobject,new Vector3(1,2,3),0.1f);
			iTween.MoveFrom(nullgameobject,new Vector3(3,3,3),0.2f);
			iTween.ScaleTo(nullgameobject,new Vector3(4,-1,2),0.1f);
        
    }
    
    void OnEnable()
    {
        left.OnClick += left_Click;
        right.OnClick += right_Click;
        jump.OnClick += jump_Click;
        Pause.OnClick += Pause_Click;
		BackGame.OnClick += BackGame_Click;
		BackTitle.OnClick += BackTitle_Click;
    }
    void Start()
    {
        lane = 0;
        Grade = 0;
        time = 0;
        IsJump = false;
		PauseBG.gameObject.SetActive(false);
		
    }
    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        // time grows in every frame, including frames where no branch ticks, so when a branch
        // becomes active again its first point comes at once. At 0.2 s per point the score gains
        // about 5 per second and reaches 100 in roughly 20 s.
        if (CarControll.IsDie == false && GameControll.GameStart == true && Grade <= 100)
        {
            if (time >= 0.2f)
            {
                  Grade += 1;
                time = 0;
            }
        }
        else if (CarControll.IsDie == false && GameControll.GameStart == true && Grade > 100)
        {
            if (time >= 0.15f)
            {
                Grade += 1;
                time = 0;
            }
        }
        else if (CarControll.IsUnMatched == true)
        {
            if (time >= 0.1f)
            {
                Grade += 1;
                time = 0;
            }
        }
        
        // Applied every frame once the score reaches 100 while the car is alive and not invincible,
        // so a crash keeps speed 0 and a star or revive keeps its own speeds until it ends.
        if (Grade >= 100 && CarControll.IsDie == false && CarControll.IsUnMatched == false)
        {
            BackGround.Speed = 15;
        }
        //跳跃
        while (IsJump == true)
        {
            j++;
            if (j > 1)
            {
                break;
            }
            if (j == 1)
            {
                StartCoroutine(Jump());
            }
        }
        //海
        while (Grade >= 200)
        {
            g++;
            if (g > 1)
            {
                break;
            }
            if (g == 1)
            {
                leftgrass.SetSprite("leftsea");
                rightgrass.SetSprite("rightsea");
            }
        }
        
       
        
    }

    void left_Click()
    {
        if (CarControll.IsDie== false)
        {
			EffectMusicController.Instance.Play(MoveMusic);
            // Unity's Vector3 == compares within a small tolerance. When it matches here, the car
            // is moved to its current spot and lane is left unchanged.
            if (leftgrass.GetComponent<tk2dSprite>().spriteId == 21 && Car.gameObject.transform.position == new Vector3(-2, -2, -2))
            {
                iTween.MoveTo(Car.gameObject, new Vector3(-2, -2, -2), 0.01f);
                
            }
            else
            {
                // Each press moves one lane, or 2 units. For example, lane 0 becomes -1 and the
                // car tweens to x -2 in 0.01 s.
                lane -= 1;
                iTween.MoveTo(Car.gameObject, new Vector3(lane * 2, -2, -2), 0.01f);
            }


        }
        
    }
    void right_Click()
    {
        
        if (CarControll.IsDie == false)
        {
			EffectMusicController.Instance.Play(MoveMusic);
            // Mirror of left_Click for the right edge, checking sprite 20 and x = 2.
            if (rightgrass.GetComponent<tk2dSprite>().spriteId == 20 && Car.gameObject.transform.position == new Vector3(2, -2, -2))
            {
                iTween.MoveTo(Car.gameObject, new Vector3(2, -2, -2), 0.01f);
             }
            else
            {
                

                lane += 1;
                iTween.MoveTo(Car.gameObject, new Vector3(lane * 2, -2, -2), 0.01f);
            }


        }
    }

    void jump_Click()
    {
        
        if (CarControll.IsDie == false)
        {
			EffectMusicController.Instance.Play(MoveMusic);
			IsJump = true;
            // The jump button's trigger stays off for the length of the jump; Jump turns it back
            // on at the end.
            jump.GetComponent<BoxCollider>().isTrigger = false;
        }
        
    }

    // 跳跃方法
    IEnumerator Jump()
    {
        if (IsJump == true)
        {
            // Tweens from the current x and y at z -2 while the scale rises to 1.5 and falls back
            // to 1.0 over 0.25 s each, so a jump lasts 0.5 s of scaled time.
            iTween.MoveFrom(Car.gameObject, new Vector3(Car.transform.position.x,Car.transform.position.y,-2), 0.5f);
            iTween.ScaleTo(Car.gameObject, iTween.Hash("x", 1.5f, "y", 1.5f,
            "time", 0.25f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(0.25f);
            iTween.ScaleTo(Car.gameObject, iTween.Hash("x", 1.0f, "y", 1.0f, "time",
                0.25f, "easetype", iTween.EaseType.linear));
            yield return new WaitForSeconds(0.25f);
            jump.GetComponent<BoxCollider>().isTrigger = true;
            IsJump = false;
            j = 0;
        }
        
    }
    //暂停
    void Pause_Click()
    {
		// A timeScale of 0 freezes every Time.deltaTime-based timer and stalls WaitForSeconds.
		// Scoring, spawning and running coroutines wait until BackGame_Click or BackTitle sets it
		// back to 1.
		PauseBG.gameObject.SetActive(true);
        Time.timeScale = 0f; 
    }

	void BackGame_Click()
	{
		
		// EnterMusic is read from the GameControll component on this same GameObject.
		EffectMusicController.Instance.Play(GetComponent<GameControll>().EnterMusic);
		PauseBG.gameObject.SetActive(false);
		Time.timeScale = 1f;
		
	}

	void BackTitle_Click()
	{
		EffectMusicController.Instance.Play(GetComponent<GameControll>().EnterMusic);
		// GameControll.BackTitle_Click reloads the scene and sets timeScale back to 1, which ends
		// the pause.
		GetComponent<GameControll>().BackTitle_Click();
	}
   

    void OnUpadateTween2(float value)
    {
        Car.scale = new Vector3(value, value, 0f);
    }
    
    /// <summary>
    /// Detaches the movement handlers that OnEnable attached.
    /// </summary>
    void OnDisable()
    {
        left.OnClick -= left_Click;
        right.OnClick -= right_Click;
        jump.OnClick -= jump_Click;
    }
}

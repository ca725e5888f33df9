/*
 * Handles the car's collisions and its death, revive and result sequence. OnTriggerEnter2D sorts
 * hits by tag: obstacles kill the car unless it is invincible or jumping, coins add to the count
 * saved under NumGold, stars start invincibility, and sea edges start a fall. After a death,
 * fuhuoBgControll offers a revive when at least 100 coins are saved and shows the result
 * otherwise; yes_Click then spends 100 coins and restores the car. The static flags IsDie,
 * IsUnMatched and GameOver are read by the button, spawner and score code. IsUnMatched together
 * with i makes Update start the wudi coroutine once per invincible spell.
 */
using UnityEngine;
using System.Collections;

public class CarControll : MonoBehaviour
{
    public tk2dSpriteAnimator bom;
    public tk2dSprite picturebom;
    public static bool IsDie;
    public static bool IsUnMatched;
    //大招初始计数
    public int i;
    //大招
    public tk2dSprite unmatched;
    /// <summary>
    /// Coin count loaded from PlayerPrefs in Start; each change below moves it together with the
    /// saved value.
    /// </summary>
    public static int numgold;
    public tk2dSprite leftgrass;
    public tk2dSprite rightgrass;
   
    public tk2dSprite resultBG;
    
    public tk2dSprite fuhuoBG;
    public tk2dUIItem yes;
    public tk2dUIItem no;
    /// <summary>
    /// Set when the death was a fall into the sea; yes_Click then takes the luohaifuhuo path.
    /// </summary>
    public static bool Isluohai;
    public tk2dSprite car;
	public GameObject nullgameobject;
    public static bool GameOver;
	public AudioClip ResultMusic;
	public AudioClip CoinMusic;
	public AudioClip StarMusic;
	public AudioClip HitMusic;
    
	public AudioClip fallMusic;
    void Awake()
    {
        
			iTween.ScaleTo(nullgameobject,new Vector3(2f,2f,0),1f);
			iTween.MoveFrom(nullgameobject,new Vector3(2,2,-1),1f);
			
			
		
    }
    void OnEnable()
    {
         yes.OnClick += yes_Click;
         no.OnClick += no_Click;
    }
    void Start()
    {
        car = GetComponent<tk2dSprite>();
        bom = picturebom.GetComponent<tk2dSpriteAnimator>();
        picturebom.gameObject.SetActive(false);
        IsDie = false;
        IsUnMatched = false;
        Isluohai = false;
        unmatched.gameObject.SetActive(false);
        //得到金币值
        numgold = PlayerPrefs.GetInt("NumGold");
        fuhuoBG.gameObject.SetActive(false);
        GameOver = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Same one-shot guard as the jump in ButtonControll: i reaches 1 and starts wudi, later
        // frames break, and wudi resets i to 0. Because the check waits for IsDie to be false, a
        // revive's invincibility begins only once the car is alive.
        while (IsUnMatched == true && IsDie == false)
        {
            i++;
            if (i > 1)
            {
                break;
            }
            if (i == 1)
            {
                StartCoroutine(wudi());
            }
        }
        // The explosion stays visible while the car is dead and is hidden on the first frame after
        // a revive.
        if (IsDie == false)
        {
            picturebom.gameObject.SetActive(false);
        }
        
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        
        // Obstacles count only when the car is neither invincible nor jumping. The hit obstacle is
        // returned to its pool and the background stops.
        if (other.tag == "tough" || other.tag == "mow")
        {
            if (IsUnMatched == false)
            {
				if(ButtonControll.IsJump == false)
				{
					EffectMusicController.Instance.Play(HitMusic);
	                IsDie = true;
	                BackGround.Speed = 0;
	                picturebom.gameObject.SetActive(true);
	                bom.Play();
	                other.Recycle();
	                StartCoroutine(fuhuoBgControll());
				}
            }
            
        }
        else if (other.tag == "gold")
        {
			EffectMusicController.Instance.Play(CoinMusic);
            other.Recycle();
            //金币自加
            numgold++;
            // Each coin is saved at once, so fuhuoBgControll sees it, since that method reads
            // PlayerPrefs rather than numgold.
            PlayerPrefs.SetInt("NumGold", numgold);
        }
        else if (other.tag == "star")
        {
			EffectMusicController.Instance.Play(StarMusic);
            other.Recycle();
            IsUnMatched = true;
        }
        else if (other.tag == "leftsea" && other.GetComponent<tk2dSprite>().spriteId == 16 && ButtonControll.IsJump == false)
        {
            luohai();
            
        }
        else if (other.tag == "rightsea" && other.GetComponent<tk2dSprite>().spriteId == 15 && ButtonControll.IsJump == false)
        {
            luohai();
        }
    }
    //无敌方法
    IEnumerator wudi()
    {


        // Each branch raises the background speed for 3 s and then restores the starting value.
        // From 10 it goes to 20 after 1 s, to 15 after 2 more, and back to 10 after the last 1 s;
        // from 15 the steps are 25, 20 and 15.
        if (BackGround.Speed == 10)
        {

            unmatched.gameObject.SetActive(true);
            yield return new WaitForSeconds(1);
            BackGround.Speed = 20;
            unmatched.SetSprite("无敌2");
            yield return new WaitForSeconds(2);
            BackGround.Speed = 15;
            unmatched.SetSprite("无敌3");
            yield return new WaitForSeconds(1);
            unmatched.gameObject.SetActive(false);
            BackGround.Speed = 10;
            // Clearing IsUnMatched and i together lets the next star start a new spell.
            IsUnMatched = false;
            i = 0;
        }
        else if (BackGround.Speed == 15)
        {

            unmatched.gameObject.SetActive(true);
            yield return new WaitForSeconds(1);
            BackGround.Speed = 25;
            unmatched.SetSprite("无敌2");
            yield return new WaitForSeconds(2);
            BackGround.Speed = 20;
            unmatched.SetSprite("无敌3");
            yield return new WaitForSeconds(1);
            unmatched.gameObject.SetActive(false);
            BackGround.Speed = 15;
            IsUnMatched = false;
            i = 0;

        }

    }
   
    //不复活按钮
    void no_Click()
    {
       
            GameOver = true;

            StartCoroutine(resultControll());
        
    }
    //复活按钮
    void yes_Click()
    {
        // After a crash the car is restored at once. The 100-coin cost equals the threshold in
        // fuhuoBgControll, so a balance of exactly 100 revives the car and leaves 0.
        if (Isluohai == false)
        {
            PlayerPrefs.SetInt("NumGold", PlayerPrefs.GetInt("NumGold") - 100);
            GetComponent<PolygonCollider2D>().isTrigger = true;
            numgold -= 100;
            gameObject.SetActive(true);
            fuhuoBG.gameObject.SetActive(false);
            // IsUnMatched is set before IsDie clears, so the next Update starts wudi with Speed at
            // 10 and the revived car is invincible for 4 s.
            IsUnMatched = true;
            transform.localPosition = new Vector3(0, -2f, -1);
            BackGround.Speed = 10;
            IsDie = false;
        }
        else if (Isluohai == true)
        {
            
            StartCoroutine(luohaifuhuo());
        }
        // Resets the lane to match the x of 0 that both revive paths place the car at.
        ButtonControll.lane = 0;
    }
    //复活按钮控制
    //复活金额为100
    IEnumerator fuhuoBgControll()
    {
        //大于100则会有复活按钮
        if (PlayerPrefs.GetInt("NumGold") >= 100)
        {
            yield return new WaitForSeconds(0.5f);
            // Moves the car to y 19 before the panel appears; both revive paths put it back at (0,
            // -2, -1).
            transform.position = new Vector3(0, 19, 0);
            fuhuoBG.gameObject.SetActive(true);
          
        }
            //小于100则会出结算画面
        else if (PlayerPrefs.GetInt("NumGold") < 100)
        {
            
            
            GameOver  = true;
            
            StartCoroutine(resultControll());
        }
    }
    /// <summary>
    /// Hides the revive panel, waits 0.3 s, switches to the result music and slides resultBG to y 0
    /// over 0.5 s.
    /// </summary>
    IEnumerator resultControll()
    {
        fuhuoBG.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.3f);
        //播放结算界面音乐
		BackgroundMusicController.Instance.Play(ResultMusic);
        iTween.MoveTo(resultBG.gameObject, iTween.Hash("y", 0f, "time", 0.5f));
            
       
    }
    IEnumerator luohaifuhuo()
    {
        fuhuoBG.gameObject.SetActive(false);
        PlayerPrefs.SetInt("NumGold", PlayerPrefs.GetInt("NumGold") - 100);
        GetComponent<PolygonCollider2D>().isTrigger = true;
        numgold -= 100;
        transform.localPosition = new Vector3(0, -2f, -1);
        // The car is moved back first, and 0.1 s later its scale, which luohai shrank to 0, is
        // restored. IsDie clears only after a further 0.3 s.
        yield return new WaitForSeconds(0.1f);
        transform.localScale = new Vector3(1f,1f,1f);
        IsUnMatched = true;
        car.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        
        BackGround.Speed = 10;
        IsDie = false;
    }
    void luohai()
    {
        // Turns the collider's trigger off while the car shrinks to nothing over 0.5 s; both
        // revive paths turn it back on.
        GetComponent<PolygonCollider2D>().isTrigger = false;
        iTween.ScaleTo(car.gameObject,new Vector3(0,0,0),0.5f);
		EffectMusicController.Instance.Play(fallMusic);
        BackGround.Speed = 0;
        IsDie = true;
        Isluohai = true;
        StartCoroutine(fuhuoBgControll());
    }
}

using UnityEngine;

public class GoldControll : MonoBehaviour {

    public tk2dSprite Gold;
	// Use this for initialization
	void Start () {
        Gold = GetComponent<tk2dSprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
        // Scrolls down at BackGround.Speed units per second, so coins freeze when the speed is 0.
        Gold.transform.Translate(Vector3.down * BackGround.Speed * Time.deltaTime);
        Return();
	}
    void Return()
    {
        // Coins spawn at y = 20, so they travel 39 units before recycling: about 3.9 s at speed
        // 10.
        if (Gold.transform.position.y < -19f)
        {
            Gold.Recycle();
        }
    }
}

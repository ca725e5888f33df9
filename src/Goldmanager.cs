/*
 * Every 2 s of live play, spawns a pooled coin at y 20 in one of the three lanes, x -2, 0 or 2.
 * GoldControll moves it down at BackGround.Speed and recycles it below y -19.
 */
using UnityEngine;

public class Goldmanager : MonoBehaviour {

    public GoldControll goldPretab;

    public float time;
	// Use this for initialization
	void Start () {

        goldPretab.CreatePool();
        
        time = 0;
        
	}
	
	// Update is called once per frame
	void Update () {

        time += Time.deltaTime;
        if (CarControll.IsDie == false && GameControll.GameStart == true && time >= 2f) 
        {
            CreateGold();
            time = 0;
        }
	}
    //生成金币
   public void CreateGold()
    {
        
        // Integer Random.Range excludes the upper bound, so random is 1, 2 or 3.
        int random = Random.Range(1, 4);
        if (random == 1)
        {
            goldPretab.Spawn(new Vector3(-2, 20, -1));
        }
        else if (random == 2)
        {
            goldPretab.Spawn(new Vector3(0, 20, -1));
        }
        else if (random == 3)
        {
            goldPretab.Spawn(new Vector3(2, 20, -1));
        }
    }
}

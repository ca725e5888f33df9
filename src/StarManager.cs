/*
 * Every 10 s of live play, spawns a pooled star at y 20 in lane x -2, 0 or 2. StarControll moves
 * it down with the background, and CarControll starts invincibility when the car touches one.
 */
using UnityEngine;

public class StarManager : MonoBehaviour {

    
    public StarControll StarPretab;
    public float time;
	// Use this for initialization
	void Start () {
        
        StarPretab.CreatePool();
        time =0;
        

	}
	
	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        if (CarControll.IsDie == false && GameControll.GameStart == true && time >= 10f)
        {
            CreateStar();
            time = 0;
        }
	}
    //生成星星
     void CreateStar()
    {

        int random = Random.Range(1, 4);
        if (random == 1)
        {
            StarPretab.Spawn(new Vector3(-2, 20, -1));
        }
        else if (random == 2)
        {
            StarPretab.Spawn(new Vector3(0, 20, -1));
        }
        else if (random == 3)
        {
            StarPretab.Spawn(new Vector3(2, 20, -1));
        }
    }
}

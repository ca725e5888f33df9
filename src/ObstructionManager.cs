/*
 * Spawns pooled obstacles while the game runs and the car is alive: every 1.3 s below score 400
 * and every 1 s from 400 on. Each time it picks mow or tough with even odds. Mow obstacles start
 * in one of the three lanes; tough ones start at x 1 or -1.
 */
using UnityEngine;


//障碍物生成控制
public class ObstructionManager : MonoBehaviour
{
    public mowControll mowPretab;
    public toughControll toughPretab;
    public float time;
    // Use this for initialization
    void Start()
    {
        
		 mowPretab.CreatePool();
		 toughPretab.CreatePool();
        time = 0;

    }

    // Update is called once per frame
    void Update()
    {
        // time keeps growing while the car is dead, so the first spawn after a revive comes on the
        // first live frame.
        time += Time.deltaTime;
        
        if (!CarControll.IsDie && GameControll.GameStart)
        {
            if (ButtonControll.Grade < 400)
            {
                if (time >= 1.3f)
                {
                    // Random.Range(1, 3) yields 1 or 2, so each tick spawns exactly one obstacle.
                    int random = Random.Range(1, 3);
                    if (random == 1)
                    {
                        CreateMow();
                    }
                    else if (random == 2)
                    {
                        CreateTough();
                    }
                    
                    time = 0;
                }
                
            }
            else if (ButtonControll.Grade >= 400)
            {
                if (time >= 1f)
                {
                    int random = Random.Range(1, 3);
                    if (random == 1)
                    {
                        CreateMow();
                    }
                    else if (random == 2)
                    {
                        CreateTough();
                    }
                    time = 0;

                }
            }
           
        }
    }
    //生成草
    public void CreateMow()
    {

        int rand = Random.Range(1, 4);
        if (rand == 1)
        {
            mowPretab.Spawn(new Vector3(-2, 20, -1));
        }
        else if (rand == 2)
        {
            mowPretab.Spawn(new Vector3(0, 20, -1));
        }
        else if (rand == 3)
        {
            mowPretab.Spawn(new Vector3(2, 20, -1));
        }
    }
    //生成树
    public void CreateTough()
    {
        int randoms = Random.Range(1, 3);
        if (randoms == 1)
        {
            // Tough obstacles sit at x 1 or -1, between the lane centres -2, 0 and 2.
            toughPretab.Spawn(new Vector3(1, 20, -1));
        }
        else if (randoms == 2)
        {
            toughPretab.Spawn(new Vector3(-1, 20, -1));
        }
    }
}

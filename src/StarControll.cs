using UnityEngine;

public class StarControll : MonoBehaviour {

    public tk2dSprite Star;
	// Use this for initialization
	void Start () {
        Star = GetComponent<tk2dSprite>();
	}
	
	// Update is called once per frame
	void Update () {
	
        // Scrolls down with the background speed, so stars freeze when it is 0.
        Star.transform.Translate(Vector3.down * BackGround.Speed * Time.deltaTime);
        Return();
	}
    void Return()
    {
        // Spawned at y = 20, recycled below -19: 39 units, about 3.9 s at speed 10.
        if (Star.transform.position.y < -19f)
        {
            Star.Recycle();
        }
    }
}

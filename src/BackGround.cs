using UnityEngine;

public class BackGround : MonoBehaviour {

    /// <summary>
    /// Scroll speed in units per second, read by everything that scrolls with the road. It is
    /// static, so it survives Application.LoadLevel.
    /// </summary>
    public static float Speed;
    public tk2dSprite road;

	void Start () {
        road = GetComponent<tk2dSprite>();
	}

	void Update () {
        road.transform.Translate(Vector3.down * Speed * Time.deltaTime);
        Return();
	}
    void Return()
    {
        // After one screen height (20 units) the road is put back up, so it never ends.
        if (road.transform.position.y <= -20f)
        {
            road.transform.Translate(new Vector3(0, 20f, 0));
        }
    }
}

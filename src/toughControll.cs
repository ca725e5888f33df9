/*
 * Moves this sprite down at the shared background speed every frame and recycles it once it falls
 * below y = -19.
 */
using UnityEngine;

public class toughControll : MonoBehaviour {

    public tk2dSprite tough;

	void Start () {
        tough = GetComponent<tk2dSprite>();
	}
	
	void Update () {
        tough.transform.Translate(Vector3.down * BackGround.Speed * Time.deltaTime);
        Return();
	}
    private void Return()
    {
        if (this.tough.transform.position.y < -19f)
            tough.Recycle();
    }
}

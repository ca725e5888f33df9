/*
 * Moves this sprite down at the shared background speed every frame and recycles it once it falls
 * below y = -19.
 */
using UnityEngine;

public class mowControll : MonoBehaviour {
    public tk2dSprite mow;

	void Start () {
        
        mow = GetComponent<tk2dSprite>();
	
	}
	
	void Update () {

        mow.transform.Translate(Vector3.down * BackGround.Speed * Time.deltaTime);
        Return();
	}

    private void Return()
    {
        if (this.mow.transform.position.y < -19f)
            mow.Recycle();

    }
}

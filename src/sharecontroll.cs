/*
 * Sends share text through EasySDK: either a fixed promotional line or the current distance, with
 * any score of 9999 or more shown as 9999.
 */
using UnityEngine;

public class sharecontroll : MonoBehaviour {

    public void ShareGame()
    {
        EasySDK.CallShare("#高速跃动# 这是一款能让你得到充分刺激与愉悦的一款小游戏");
    }

    public void ShareGame2()
    {
        string str = null;
        if (ButtonControll.Grade < 9999)
        {
            str = "我刚刚在高速跳跃这个游戏中飚了" + ButtonControll.Grade + "m,我就想问还有谁。";
        }
        else if (ButtonControll.Grade >= 9999)
        {
            str = "我刚刚在高速跳跃这个游戏中飚了9999m,我就想问还有谁。";
        }
        EasySDK.CallShare(str);
    }

}

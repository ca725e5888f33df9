/*
 * Shows the gold count and current distance every frame, and when the game ends it merges the
 * distance into a saved top-three list exactly once.
 */
using UnityEngine;
using System.Collections.Generic;

public class TextControll : MonoBehaviour {

    public  tk2dTextMesh NumGold;  
    public  tk2dTextMesh grade;
    public  tk2dTextMesh top1;
    public  tk2dTextMesh top2;
    public  tk2dTextMesh top3;
    public tk2dTextMesh resuleGrade;
    public  tk2dTextMesh resultNumGold;
    public static List<int> top;
    /// <summary>
    /// Stays at 1 after the first game-over pass and is never reset, so the loop breaks right away
    /// on later frames.
    /// </summary>
    public int i;

	void Start () {
        // Loads the three saved scores, and missing keys read as 0.
        top = new List<int>();
        top.Add(PlayerPrefs.GetInt("top1"));
        top.Add(PlayerPrefs.GetInt("top2"));

        top.Add(PlayerPrefs.GetInt("top3"));
    }

    void Update()
    {
        NumGold.text = "" + PlayerPrefs.GetInt("NumGold")+"枚";

        grade.text = "" + ButtonControll.Grade + "m";
                   
        while (CarControll.GameOver == true)
        {
            if(i>=1)
                   break;       
                    i++;
                                     
            
                    top.Add(ButtonControll.Grade);
                    // Sorting ascending and then removing index 0 keeps the three largest:
                    // {50,30,10} plus 40 sorts to {10,30,40,50}, which leaves {30,40,50}.
                    top.Sort();
                    top.RemoveAt(0);
                    // The largest value, top[2], is saved under top1.
                    PlayerPrefs.SetInt("top1", top[2]);
                    PlayerPrefs.SetInt("top2", top[1]);
                    PlayerPrefs.SetInt("top3", top[0]);

                    top1.text = "" + PlayerPrefs.GetInt("top1");
                    top2.text = "" + PlayerPrefs.GetInt("top2");
                    top3.text = "" + PlayerPrefs.GetInt("top3");
                    resuleGrade.text = ButtonControll.Grade.ToString();
                    resultNumGold.text = PlayerPrefs.GetInt("NumGold").ToString();
                    

        }
    }

}

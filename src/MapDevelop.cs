/*
 * Reads opened and total map counts from the instance score. It shows "0/total-2" and lets a
 * NumJumper on the same object count up to the opened count.
 */
using UnityEngine;
using Logic;
using Logic.LPC;

public class MapDevelop : MonoBehaviour {

    public UILabel label;
    int maps;
    int totalmaps;
	
	// Use this for initialization
	void Start () {    
        Scheduler.Call(() =>
            {
                Dbase tempscore = InstanceM.GetScore();
                maps = tempscore.Query("score_table/opened", 0);
                totalmaps = tempscore.Query("score_table/total", 0);

                NumJumper numJumper = GetComponent<NumJumper>();
                if (label)
                    label.text = string.Format("{0}/{1}", 0, totalmaps - 2);
                if (numJumper)
                    numJumper.Jump(maps, totalmaps - 2);
            });
	}
    
}

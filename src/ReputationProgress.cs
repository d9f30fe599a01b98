/*
 * Draws the reputation header: the current level, the salary for the last level and an experience
 * bar. SetReputation runs at Start and is also called by Reputation when the level changes. The
 * bar width is a fraction of the x scale captured on the first call.
 */
using UnityEngine;
using MelmeTor.Debug;
using MelmeTor.File;
using MelmeTor.Tcp;
using MelmeTor.BitConverter;
using MelmeTor.ZLib;
using MelmeTor.Http;
using MelmeTor.Tools;
using Logic;

public class ReputationProgress : MonoBehaviour {
    public UISprite progressBar;
    public UILabel exp;
    public UILabel levelLabel;
    public UILabel salary;
    public int interval;
    private bool fullScaleSaved = false;
    private float fullScaleX;

    // Use this for initialization
	void Start () {
	Scheduler.Call( ()=>{
        SetReputation();
        
		});
    }

    public void SetReputation()
    {
        int lastLevel = Logic.ReputationM.GetReputationLastLevel();
        int level = Logic.ReputationM.GetReputationLevel();
        int curExp = Logic.ReputationM.GetReputation();

        levelLabel.text = "LV." + level.ToString();
        salary.text = Logic.ReputationM.GetReputationSalary(lastLevel).ToString();
        int last, next;
        //超过最大等级时
        if (level >= Logic.ReputationM.GetReputationMaxLevel())
        {
            last = Logic.ReputationM.GetReputationExp(level - 1);
            next = Logic.ReputationM.GetReputationExp(level);
            curExp = Logic.ReputationM.GetReputationExp(level);
        }
        else
        {
            last = Logic.ReputationM.GetReputationExp(level);
            next = Logic.ReputationM.GetReputationExp(level + 1);
        }
        exp.text = string.Format("{0}/{1}", curExp-last, next-last);
        Vector3 scale = progressBar.transform.localScale;
        // Captured once, so later calls scale from the full width rather than from an already
        // shrunk bar.
        if (!fullScaleSaved)
        {
            fullScaleX = scale.x;
            fullScaleSaved = true;
        }
        // Example: last 100, next 300, curExp 250 gives 150 / 200 = 0.75 of the full width; Min
        // caps the bar at full when experience passes next.
        progressBar.transform.localScale = new Vector3((Mathf.Min((next-last), (curExp-last))) * fullScaleX / (next - last), scale.y, scale.z);
        
    }
}

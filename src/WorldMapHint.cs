/*
 * Chooses which single world map marker to show, festival, bonus, event or combat, from the hint
 * tables HintM keeps for mainline, moor and hell. UpdateHint, an override of BaseHint, hides all
 * markers during instance teleport or inside an instance, and otherwise picks by fixed priority,
 * showing one and hiding the other three. lastOb makes the choice run once until ForceUnactive
 * clears it. ShowEffect is a looping coroutine that pulses the guide prompt and arrow sprites.
 */
using UnityEngine;
using Logic;
using System.Collections;
using System.Collections.Generic;

public class WorldMapHint : BaseHint {

	public GameObject eventHint;
	public GameObject combatHint;
	public GameObject bonusHint;
	public GameObject festivalHint;
	public GameObject guide;
    //記錄
    GameObject lastOb = null;
	
	public override void InitOnAwake()
	{
		base.InitOnAwake();
		// All markers start hidden and lastOb starts cleared.
		this.ForceUnactive();
	}
	
	
	public override void UpdateHint ()
	{
		base.UpdateHint ();
		// Teleporting, or being inside an instance or task instance, hides everything and clears
		// lastOb, so the next call outside chooses again.
		if(ME.user.status.CheckStatus("INSTANCE_TELEPORT"))
        {
            ForceUnactive();
            return;
        }
        else if (InstanceM.IsInInstance() || TaskInstanceM.IsInTaskInstance())
        {
            ForceUnactive();
            return;
        }

        if (lastOb != null && lastOb == this.gameObject)
        {
            return;
        }
        // Set before the checks, so even a pass that finds nothing blocks further passes and
        // leaves all markers as they were.
        lastOb = this.gameObject;

        // Priority: festival or weekend activity first, then any code 3 (bonus) in mainline, moor
        // or hell, then code 2 (event) in moor, hell, mainline, then code 1 (combat) in the same
        // order; the first match wins.
        if (InstanceM.isFestivalActivity() || ActivitySceneM.GetWeekendEndTime() > 0)
        {

            this.ForceUnactive(this.eventHint);
            this.ForceUnactive(this.combatHint);
            this.ForceUnactive(this.bonusHint);
            this.SetHint(this.festivalHint);
            return;
        }
        foreach (List<int> li in HintM.hintsOnMainline.Values)
        {
            if (li.Contains(3))
            {
                this.ForceUnactive(this.eventHint);
                this.ForceUnactive(this.combatHint);
                this.ForceUnactive(this.festivalHint);
                this.SetHint(this.bonusHint);
                return;
            }
        }
        foreach (List<int> li in HintM.hintsOnMoor.Values)
        {
            if (li.Contains(3))
            {
                this.ForceUnactive(this.eventHint);
                this.ForceUnactive(this.combatHint);
                this.ForceUnactive(this.festivalHint);
                this.SetHint(this.bonusHint);
                return;
            }
        }
        foreach (List<int> li in HintM.hintsOnHell.Values)
        {
            if (li.Contains(3))
            {
                this.ForceUnactive(this.eventHint);
                this.ForceUnactive(this.combatHint);
                this.ForceUnactive(this.festivalHint);
                this.SetHint(this.bonusHint);
                return;
            }
        }
        // The event marker is reached only when no table holds a 3.
        foreach (List<int> li in HintM.hintsOnMoor.Values)
        {
            if (li.Contains(2))
            {
                this.ForceUnactive(this.bonusHint);
                this.ForceUnactive(this.combatHint);
                this.ForceUnactive(this.festivalHint);
                this.SetHint(this.eventHint);
                return;
            }
        }
        foreach (List<int> li in HintM.hintsOnHell.Values)
        {
            if (li.Contains(2))
            {
                this.ForceUnactive(this.bonusHint);
                this.ForceUnactive(this.combatHint);
                this.ForceUnactive(this.festivalHint);
                this.SetHint(this.eventHint);
                return;
            }
        }
        foreach (List<int> li in HintM.hintsOnMainline.Values)
        {
            if (li.Contains(2))
            {
                this.ForceUnactive(this.bonusHint);
                this.ForceUnactive(this.combatHint);
                this.ForceUnactive(this.festivalHint);
                this.SetHint(this.eventHint);
                return;
            }
        }
        // Combat comes last, only when no table holds a 3 or a 2.
        foreach (List<int> li in HintM.hintsOnMoor.Values)
        {
            if (li.Contains(1))
            {
                this.ForceUnactive(this.eventHint);
                this.ForceUnactive(this.bonusHint);
                this.ForceUnactive(this.festivalHint);
                this.SetHint(this.combatHint);
                return;
            }
        }
        foreach (List<int> li in HintM.hintsOnHell.Values)
        {
            if (li.Contains(1))
            {
                this.ForceUnactive(this.eventHint);
                this.ForceUnactive(this.bonusHint);
                this.ForceUnactive(this.festivalHint);
                this.SetHint(this.combatHint);
                return;
            }
        }
        foreach (List<int> li in HintM.hintsOnMainline.Values)
        {
            if (li.Contains(1))
            {
                this.ForceUnactive(this.eventHint);
                this.ForceUnactive(this.bonusHint);
                this.ForceUnactive(this.festivalHint);
                this.SetHint(this.combatHint);
                return;
            }
        }
	}
	
	/// <summary>
	/// Hides all four markers and clears lastOb so the next UpdateHint chooses again.
	/// </summary>
	public void ForceUnactive()
	{
        this.ForceUnactive(this.combatHint);
        this.ForceUnactive(this.bonusHint);
        this.ForceUnactive(this.eventHint);
        this.ForceUnactive(this.festivalHint);
        lastOb = null;
	}

    /// <summary>
    /// Hides a single marker if assigned; lastOb is left unchanged.
    /// </summary>
    public void ForceUnactive(GameObject target)
    {
        if (target != null)
        {
            target.SetActive(false);
        }
    }
	
	public void SetHint(GameObject target)
	{
        if (target == null)
        {
            return;
        }
        target.SetActive(true);
        if (!EffectM.showEffect)
        {
            return;
        }
        // The effect is attached only while the target has no EffectHintTool yet, so repeated
        // SetHint calls on the same marker attach it once; with effects off only the marker is
        // shown.
        if (target.GetComponent<EffectHintTool>() == null)
        {
            EffectHintTool.Get(target).AttachEffect("EffectPrefabs/ef_ui_012", target.transform, new Vector3(1.5f, -1, -20), new Vector3(100, 90F, 100));
        }
	}

    /// <summary>
    /// Endless guide pulse: each cycle resets the copies Prompt1 and Arrow1 to full alpha, grows
    /// and fades them, then brightens the originals Prompt and Arrow back to full.
    /// </summary>
    IEnumerator ShowEffect()
    {
		GameObject ob = U3DUtil.FindChild(gameObject,"Guide/Prompt");
		GameObject ob1 = U3DUtil.FindChild(gameObject,"Guide/Prompt1");
		GameObject ob2 = U3DUtil.FindChild(gameObject,"Guide/Arrow");
		GameObject ob3 = U3DUtil.FindChild(gameObject,"Guide/Arrow1");
		if(ob==null||ob1==null||ob2==null||ob3==null){
			yield return null;
		}
		UISprite PromptOb1 = ob1.GetComponent<UISprite>();
		UISprite PromptOb = ob.GetComponent<UISprite>();
		UISprite ArrowOb = ob2.GetComponent<UISprite>();
		UISprite ArrowOb1 = ob3.GetComponent<UISprite>();
		
		while(true)
		{       
			// Each cycle begins with WaitForMSeconds(800).
			yield return new WaitForMSeconds(800);
			float colorSpeed = 1.5f;
			float scaleSpeed = 50;		
			PromptOb1.transform.localScale = new Vector3(229f, 71f, 1f);
			ArrowOb1.transform.localScale = new Vector3(44f, 50f, 1f);
			ArrowOb1.transform.localPosition = new Vector3 (-97f,83f,0f);
			PromptOb.alpha = 0.5f;
			ArrowOb.alpha = 0.5f;
			PromptOb1.gameObject.SetActive(true);
			PromptOb1.color = new Color(PromptOb.color.r, PromptOb.color.g, PromptOb.color.b,  1);
			ArrowOb1.gameObject.SetActive(true);
			ArrowOb1.color = new Color(ArrowOb.color.r, ArrowOb.color.g, ArrowOb.color.b,  1);
			// At 1.5 alpha per second the copies fade in about 0.67 s while growing 50 units per
			// second; the arrow copy drifts right and down by 25 per second, offset upward by 0.3
			// per frame.
			while (PromptOb1.color.a > 0)
			{
				PromptOb1.color = new Color(PromptOb.color.r, PromptOb.color.g, PromptOb.color.b, PromptOb1.color.a - Time.deltaTime * colorSpeed);
				PromptOb1.transform.localScale = new Vector3 (PromptOb1.transform.localScale.x + Time.deltaTime * scaleSpeed, PromptOb1.transform.localScale.y + Time.deltaTime * scaleSpeed, PromptOb1.transform.localScale.z + Time.deltaTime * scaleSpeed);
				
				ArrowOb1.color = new Color(ArrowOb.color.r, ArrowOb.color.g, ArrowOb.color.b,  ArrowOb1.color.a - Time.deltaTime * colorSpeed);
				ArrowOb1.transform.localScale = new Vector3 (ArrowOb1.transform.localScale.x + Time.deltaTime * scaleSpeed, ArrowOb1.transform.localScale.y + Time.deltaTime * scaleSpeed, ArrowOb1.transform.localScale.z + Time.deltaTime * scaleSpeed);
				ArrowOb1.transform.localPosition = new Vector3 (ArrowOb1.transform.localPosition.x +  Time.deltaTime * scaleSpeed/2, ArrowOb1.transform.localPosition.y -  Time.deltaTime * scaleSpeed/2 +0.3f, ArrowOb1.transform.localPosition.z);
				yield return null;
			}
			
			PromptOb1.gameObject.SetActive(false);
			ArrowOb1.gameObject.SetActive(false);
			
			float alpha = 0.5f;
			// Steps the originals from 0.5 toward 1 by 0.1 after each WaitForMSeconds(20); float
			// sums can stop just short, so alpha is pinned to 1 afterward.
			while(alpha <= 1)
			{
				PromptOb.alpha = alpha;
				ArrowOb.alpha = alpha;
				
				yield return new WaitForMSeconds(20);
				alpha += 0.1f;
			}
			PromptOb.alpha = 1f;
			ArrowOb.alpha = 1f;
		}
    }
}

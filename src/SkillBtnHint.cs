/*
 * Shows a hint marker on the skill button, and from level 15 a particle effect, when the player
 * gains skill points, reaches a level that unlocks a skill, reaches level 15, or has an
 * evaluatable pet. It listens to the user dbase fields skill_point, level and formation and to the
 * baggage carry event, registering on a scheduled call in Awake and removing the same keys in
 * OnDestroy. The last seen skill point count and the shown flag are static, so all instances share
 * them and a disconnect resets them.
 */
using UnityEngine;
using Logic;

public class SkillBtnHint : MonoBehaviour {

    public static bool isShow = false; //是否显示技能点提示
    public GameObject hint;
    /// <summary>
    /// Shared last known skill point count; -1 means it has not been read since start or the last
    /// disconnect.
    /// </summary>
    static int skillPoint = -1;
    public static bool isUnLockHint=true;

    int myLevel
    {
        get { return ME.user.QueryAttrib("level"); }
    }
    
    void Awake()
    {
        Scheduler.Call(
        () =>
        {
           
            // Keys are prefixed with the instance id so several buttons can register the same
            // fields without clashing; OnDestroy removes these exact keys.
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString()+"skill", new string[] { "skill_point" }, new Task(SkillPointChange));
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString()+"level", new string[] { "level" }, new Task(LevelChange));
            ME.user.dbase.RegisterTriggerField(gameObject.GetInstanceID().ToString()+"formation",new string[]{"formation"},new Task(delegate(object para,object[] list){
                CarryChanged(null);
            }));
            ME.user.baggage.eventCarryChange+=CarryChanged;
            // Only the first instance after a reset seeds the count; later ones just show again a
            // hint already marked as shown.
            if (skillPoint == -1)
            {
                skillPoint = ME.user.Query<int>("skill_point");
                SkillPointChange(null, null);
            }
            else if (SkillBtnHint.isShow == true)
            {
                ShowEffect();
            }
            // && binds tighter than ||, so this reads as (level 15 and unlock hint pending) or an
            // evaluatable pet exists.
            if (myLevel == 15 && isUnLockHint == true||PetM.ExisitEvaluateable())
            {
                ShowEffect();
            }
        });
    }

    static MsgM.DisconnectHook cvn;

    /// <summary>
    /// The static constructor hooks disconnect once per type, clearing the shared state so the next
    /// login starts fresh.
    /// </summary>
    static SkillBtnHint()
    {
        MsgM.eventDisconnect += new MsgM.DisconnectHook(
        () => {
            SkillBtnHint.isShow = false;
            skillPoint = -1;
            isUnLockHint = true;
        }
        );
    }

    void OnDestroy()
    {
        Scheduler.Call(
        () =>
        {
            if (ME.isInGame)
            {
                 ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString()+"skill");
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "level");
                ME.user.dbase.RemoveTriggerField(gameObject.GetInstanceID().ToString() + "formation");
                ME.user.baggage.eventCarryChange-=CarryChanged;
            }
        });
    }

    void OnClick()
    {
        // Clicking clears the shared flag, hides the marker and detaches the effect; with no hint
        // shown the click does nothing here.
        if(isShow){
            isShow = false;
            hint.SetActive(false);
            EffectHintTool.Get(gameObject).DetachEffect();
        }
    }

    /// <summary>
    /// Shows the hint only when the count rises: with 2 stored and 3 now the effect shows and 3 is
    /// stored; a drop just updates the stored value.
    /// </summary>
    void SkillPointChange(object para, object[] list)
    {
        // Nothing changes while a hint is already up or while the newbie step is below 1410.
        if (SkillBtnHint.isShow == true || NewBie.Step < 1410)
        {
            return;
        }
        // With no points left or the skill panel open, the count is resynced without showing, so
        // points already seen are not later treated as new.
        if (ME.user.Query<int>("skill_point") == 0||SkillPanelController.singleton!=null)
        {
            skillPoint = ME.user.Query<int>("skill_point");
            if (myLevel != 15&&isUnLockHint==false)
            {
                EffectHintTool.Get(gameObject).DetachEffect();
            }
            return;
        }
        int skillPointNow = ME.user.Query<int>("skill_point");
        if (skillPointNow > skillPoint)
        {
            this.ShowEffect();
        }
        skillPoint = skillPointNow;
 
    }
    //撑过15级解锁提示
    void LevelChange(object para, object[] list)
    {
        // Level 15 always shows the hint, ahead of the shown-flag and skill checks below.
        if (myLevel == 15)
        {
            this.ShowEffect();
            return;
        }
        if (SkillBtnHint.isShow == true)
        {
            return;
        }
        if (ME.user.Query<int>("skill_point") == 0 || SkillPanelController.singleton != null)
        {
            skillPoint = ME.user.Query<int>("skill_point");
            EffectHintTool.Get(gameObject).DetachEffect();
            return;
        }
        // Looks up the skill positions of the player's style in the Phyical then Magic department
        // and shows the hint if any enabled skill needs exactly the current level for rank 1, e.g.
        // a skill requiring 22 on reaching level 22.
        IRow[] skill_pos;
        string sk = PlayerStyle.DescEN(ME.user.Query<int>("style"));
        skill_pos = GameConfig_skill_pos.FindByDepartment(sk + "Phyical");

        foreach (IRow row in skill_pos)
        {
            int skillID = row.Query<int>("skill_id");


            if (SkillM.IsSkillEnable(skillID))
            {
                if (SkillM.GetRequireLevel(skillID, 1) == myLevel)
                {
                    this.ShowEffect();
                    return;
                }
            }
        }


        skill_pos = GameConfig_skill_pos.FindByDepartment(sk + "Magic");


        foreach (IRow row in skill_pos)
        {
            int skillID = row.Query<int>("skill_id");


            if (SkillM.IsSkillEnable(skillID))
            {
                if (SkillM.GetRequireLevel(skillID, 1) == myLevel)
                {
                    this.ShowEffect();
                    return;
                }
            }
        }
    }

    protected virtual void CarryChanged(string[] pos){
        if(PetM.ExisitEvaluateable()){
            this.ShowEffect();
        }else{
             hint.SetActive(false);
        }
    }

    /// <summary>
    /// Requires the button's BoxCollider to be enabled; sets the shared isShow and the marker even
    /// when effects are off, and attaches the particle only at level 15 or above.
    /// </summary>
    void ShowEffect()
    {
        if (!GetComponent<BoxCollider>().enabled)
        {
            return;
        }
        SkillBtnHint.isShow = true;
        this.hint.SetActive(true);
        if (!EffectM.showEffect)
        {
            return;
        }
        if (this.myLevel >= 15)
        {
            EffectHintTool.Get(gameObject).AttachEffect("EffectPrefabs/ef_ui_008_1",transform.parent,transform.localPosition);
        }
    }
}

/*
 * Drives the skill button. It is greyed through GrayCtr when the fighter taking input has no
 * active skills, and on click asks the user's FighterController to Cast after checking for skills
 * again.
 */
using UnityEngine;
using Logic;

public class SkillButton : MonoBehaviour
{
    public static int skillID;

    //按钮可以根据战斗是否处于玩家输入返回状态来显示有效或无效
    void OnEnable()
    {
        Scheduler.Call(delegate()
        {
            if (!this.HasSkills())
                GrayCtr.StartGray(this.gameObject);
            else
                GrayCtr.StopGray(this.gameObject);   

        });
    }

    void OnClick()
    {
        if (!HasSkills())
            return;
        FighterController controller = FighterController.FindController(ME.user);
        if(controller != null)
            controller.Cast();
    }

    bool HasSkills()
    {
        // When no fighter is taking input, no skill can be used.
        if (CombatM.GetInputFor() == null)
            return false;
        return SkillM.GetActivateSkills(CombatM.GetInputFor()).Count > 0;
    }
}

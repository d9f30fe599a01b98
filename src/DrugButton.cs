/*
 * Drives the combat drug button. It shows disableTexture when the user carries no item usable in a
 * fight, stacks a press material while held, and on click asks the user's FighterController to
 * Apply. Availability is checked again on each press and click rather than cached.
 */
using UnityEngine;
using Logic;

public class DrugButton : MonoBehaviour
{
    public Material pressMt;
    public Texture disableTexture;
    public static string rid;
    private Texture normalTexture;
    /// <summary>
    /// Keeps the starting texture so OnEnable can put it back after it was swapped for
    /// disableTexture.
    /// </summary>
    private void Awake()
    {
        // 保存正在的按钮图片
        this.normalTexture = this.renderer.material.mainTexture;
    }
    void OnEnable()
    {
        Scheduler.Call(delegate()
        {
            this.renderer.material.mainTexture = !this.HasDrug() ? this.disableTexture : this.normalTexture;
        });
    }
    void OnPress(bool pressed)
    {
        if (!this.HasDrug())
            return;
        // Pressing stacks pressMt over the current material; releasing drops back to one material.
        if (pressed)
            this.renderer.materials = new Material[2] { this.renderer.material, this.pressMt };
        else
            this.renderer.materials = new Material[1] { this.renderer.material };
    }

    void OnClick()
    {
        if (!HasDrug())
            return;
        FighterController controller = FighterController.FindController(ME.user);
        controller.Apply();
    }

    //临时解决方案，当战斗中打开了药品栏，而策划要求药物为空时按钮显示成灰色，战斗结束之后显示正常
    bool HasDrug()
    {
        // Only page 1 of the baggage is scanned; any item whose apply flags include APPLY_FIGHT
        // counts.
        var drugs = ME.user.baggage.GetPageCarry(1);
        foreach (var key in drugs.Keys)
        {
            var prop = drugs[key];
            if ((prop.Query<int>("apply") & (int)APPLY_FLAG.APPLY_FIGHT) == 0) continue;
            // 存在一个可以使用的药品
            return true;
        }
        return false;
    }
}

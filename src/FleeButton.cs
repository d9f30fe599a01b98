/*
 * Drives the flee button. It shows disableTexture unless fleeing is allowed and combat input
 * belongs to a User, shows the press material only under the same condition, and on click calls
 * Flee on the user's FighterController.
 */
using UnityEngine;
using Logic;

public class FleeButton : MonoBehaviour
{
    public Material pressMt;
    public Texture disableTexture;
    private Texture normalTexture;
    void OnEnable()
    {
        Scheduler.Call(delegate()
        {
            // The texture is chosen only once, in a deferred call when the button is enabled,
            // while press and click check the condition again each time.
            this.renderer.material.mainTexture = !IsFleeEnable() ? this.disableTexture : this.normalTexture;
        });
    }
    private void Awake()
    {
        this.normalTexture = this.renderer.material.mainTexture;
    }
    void OnPress(bool pressed)
    {
        if (CombatM.IsFleeEnable() && CombatM.GetInputFor() is User)
        {
            if (pressed)
                this.renderer.materials = new Material[2] { this.renderer.material, this.pressMt };
            else
                this.renderer.materials = new Material[1] { this.renderer.material };
        }
    }

    void OnClick()
    {
        if (!CombatM.IsFleeEnable() || !(CombatM.GetInputFor() is User))
            return;
        FighterController controller = FighterController.FindController(ME.user);
        controller.Flee();
    }


    //战斗中打开了药品栏，包的计时还在继续，如果包失效了，按钮仍然可用
    bool IsFleeEnable()
    {
        if (!CombatM.IsFleeEnable() || !(CombatM.GetInputFor() is User))
            return false;
        return true;
    }
}

/*
 * On click, orders a physical attack from the user's FighterController when one exists.
 */
using UnityEngine;
using Logic;

public class PhysicsButton : MonoBehaviour
{
    void OnClick()
    {
        FighterController controller = FighterController.FindController(ME.user);
        if (controller != null)
            controller.PhysicsAttack();
    }
}

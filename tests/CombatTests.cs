using System;
using System.Linq;
using Logic;
using UnityEngine;
using Xunit;

// The fight's screen: the Combat level that the client loads for a battlefield fight; its buttons act through the
// player's fighter, whose controller (FighterController) and the fight's state (CombatM) stand in for the combat engine
public class CombatTests : IDisposable
{
    readonly BagTests bag = new BagTests();

    /// <summary>
    /// The fighters map and the "stage" key are static, so clearing them here stops this fight's
    /// fighter and stage from carrying into the next test.
    /// </summary>
    public void Dispose()
    {
        CombatM.fighters.Clear();
        CombatM.dbase.Delete("stage");
        bag.Dispose();
    }

    [Fact]
    public void TheDrugButtonGreysWithoutAFightDrugAndWithOneAsksThePlayersFighterToApplyIt()
    {
        FighterController me = new FighterController(ME.user);
        CombatM.fighters[ME.GetRid()] = me;
        CombatM.dbase.Set("stage", "battlefield");
        bag.SetUser("([\"status\":([\"COMBAT\":1,]),])");
        // The status arrives through the bag's server pushes. The Combat level is entered only
        // once the user is in COMBAT.
        Assert.True(Program.RunUntil(() => ME.user.status.CheckStatus("COMBAT"), 100));
        bag.Enter(1002, "Combat");
        // The screen is found by its full path from the scene root, so it must be a root object of
        // the loaded level.
        GameObject screen = GameObject.Find("/新界面");
        Assert.NotNull(screen.GetComponentInChildren<FleeButton>());
        Assert.NotNull(screen.GetComponentInChildren<SkillButton>());
        Assert.NotNull(screen.GetComponentInChildren<PhysicsButton>());
        DrugButton drug = screen.GetComponentInChildren<DrugButton>();

        // a mana potion is no fight drug: the button stays grey and asks nothing
        bag.Give("mana-1", 1002, "1-0-0", 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 1, 100));
        // The button reads the bag when it is enabled, so an off-and-on cycle makes it recheck
        // after each gift.
        drug.gameObject.SetActive(false);
        drug.gameObject.SetActive(true);
        Assert.Same(drug.disableTexture, drug.renderer.material.mainTexture);
        drug.SendMessage("OnClick");
        Assert.Empty(me.asked);

        // The fight drug goes on the same page 1, next to the mana potion, so page 1 then carries
        // two items.
        bag.Give("potion-1", 1001, "1-0-1", 1);
        Assert.True(Program.RunUntil(() => ME.user.baggage.GetPageCarry(1).Count == 2, 100));
        drug.gameObject.SetActive(false);
        drug.gameObject.SetActive(true);
        Assert.NotSame(drug.disableTexture, drug.renderer.material.mainTexture);
        drug.SendMessage("OnClick");
        Assert.Equal(new[] { "apply" }, me.asked.ToArray());
    }
}

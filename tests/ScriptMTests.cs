/*
 * ScriptM.Formula calls a script formula by name and converts its result to the type asked for.
 * Arguments may be plain ints or LPCValues, and an out-of-range argument yields 0.
 * DescriptionTests checks the kylin property table per skill level and an item description built
 * from its row and dbase.
 */
using System;
using Logic.LPC;
using Xunit;

public class ScriptMTests
{
    [Fact]
    public void FormulaIsCalledByNameWithItsArguments()
    {
        Assert.Equal(8000, ScriptM.Formula<int>("CALC_CAMP_SKILL_COST", 3, 2));
        // An LPCValue argument mixed with a plain int gives the same 8000.
        Assert.Equal(8000, ScriptM.Formula<int>("CALC_CAMP_SKILL_COST", new object[] { LPCValueFactory.Create(3), 2 }));
        Assert.Equal(0, ScriptM.Formula<int>("CALC_CAMP_SKILL_COST", 7, 2));
        // Calling with one argument instead of two throws MissingMethodException.
        Assert.Throws<MissingMethodException>(() => ScriptM.Formula<int>("CALC_CAMP_SKILL_COST", 3));
    }
}

public class DescriptionTests
{
    [Fact]
    public void KylinPropsFollowTheSkillLevel()
    {
        LPCArray levels = ScriptM.Formula<LPCValue>("CALC_KYLIN_PROP", 7).AsArray;
        Assert.Equal(350, levels[0].AsMapping["prop"].AsArray[1].AsInt);
        Assert.Equal(40, levels[1].AsMapping["prop"].AsArray[1].AsInt);
        // At level 3 the second entry's value is the string "?" rather than a number.
        Assert.Equal("?", ScriptM.Formula<LPCValue>("CALC_KYLIN_PROP", 3).AsArray[1].AsMapping["prop"].AsArray[1].AsString);
    }

    [Fact]
    public void ItemDescriptionComesFromItsRowAndDbase()
    {
        Assert.True(StartTests.started); // its GameConfig holds the tables
        Logic.Dbase d = new Logic.Dbase();
        d.Set("rid", "item-desc-1");
        d.Set("class_id", 1001);
        d.Set("amount", 3);
        // The item is built from a bare dbase holding class 1001 and amount 3.
        Logic.Item potion = new Logic.Item(d);
        System.Collections.Generic.List<string> desc = PropertyDescM.GetDesc(potion, potion.GetRid());
        Assert.Contains(desc, l => l.Contains("生命药水"));
    }
}

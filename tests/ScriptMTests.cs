using System;
using Logic.LPC;
using Xunit;

public class ScriptMTests
{
    [Fact]
    public void FormulaIsCalledByNameWithItsArguments()
    {
        Assert.Equal(8000, ScriptM.Formula<int>("CALC_CAMP_SKILL_COST", 3, 2));
        Assert.Equal(8000, ScriptM.Formula<int>("CALC_CAMP_SKILL_COST", new object[] { LPCValueFactory.Create(3), 2 }));
        Assert.Equal(0, ScriptM.Formula<int>("CALC_CAMP_SKILL_COST", 7, 2));
        Assert.Throws<MissingMethodException>(() => ScriptM.Formula<int>("CALC_CAMP_SKILL_COST", 3));
    }
}

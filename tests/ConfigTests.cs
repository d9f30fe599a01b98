/*
 * Checks that the item table, loaded once the start has instantiated the config prefab, answers
 * lookups by class id and by column value.
 */
using Logic.LPC;
using UnityEngine;
using Xunit;

public class ConfigTests
{
    [Fact]
    public void TableLoadedFromItsFileAnswersLookups()
    {
        // the start (GameInitCtr) instantiated the etc/GameConfig prefab that holds every table
        Assert.True(StartTests.started);

        IRow row = GameConfig_item.FindByClassId(1002);
        Assert.Equal("魔法药水", row.Query<string>("name"));
        Assert.Equal(99, row.Query<int>("max_amount"));
        // The dbase column holds an LPC-saved string, restored into a mapping before mp is read.
        Assert.Equal(50, LPCRestoreString.RestoreFromString(row.Query<string>("dbase")).AsMapping["mp"].AsInt);
        Assert.Null(GameConfig_item.FindByClassId(9999));

        Assert.Equal(2, GameConfig_item.instance.FindAllByKey("item_type", 1).Length);
        // No matching row gives null, not an empty array.
        Assert.Null(GameConfig_item.instance.FindAllByKey("item_type", 3));
        Assert.Equal(0, GameConfig_wind_fly.instance.Count);
    }
}

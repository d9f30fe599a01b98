/*
 * Checks the LPC value layer used by rows and the player's data. A nested mapping goes through a
 * config row's string column and back; malformed text must fail to parse; Dbase paths are set,
 * queried and deleted while registered triggers count their firings; and typed accessors refuse
 * the wrong kind of value.
 */
using System;
using Logic;
using Logic.LPC;
using Xunit;

public class LpcTests
{
    [Fact]
    public void ValueSavedIntoAConfigRowRestoresEqual()
    {
        LPCValue v = LPCValueFactory.CreateMapping();
        // The quote, newline and backslash make sure the text form escapes them and restores them
        // unchanged.
        v.AsMapping.Add("name", LPCValueFactory.Create("a \"b\"\n\\c"));
        v.AsMapping.Add(3, LPCValueFactory.Create(1.5f));
        // A whole-valued float must come back as a float (checked below), not as the int 2.
        v.AsMapping.Add("whole", LPCValueFactory.Create(2f));
        LPCValue arr = LPCValueFactory.CreateArray();
        arr.AsArray.Add(LPCValueFactory.Create(-7));
        arr.AsArray.Add(LPCValueFactory.CreateMapping());
        arr.AsArray.Add(LPCValueFactory.Create(new byte[] { 1, 255 }));
        v.AsMapping.Add("list", arr);

        // a string column keeps an LPC value in its text form, as IRow.Set does (a new row of the start's item table: a
        // second table would make itself the instance, and the next level change would take it with every item row)
        Assert.True(StartTests.started);
        IRow row = new IRow(GameConfig_item.instance);
        // The value is written by column index 15 and read back by the name dbase, so both must
        // refer to the same string column.
        row.Set(15, v);
        LPCValue back = LPCRestoreString.RestoreFromString(row.Query<string>("dbase"));

        // Comparing both saved texts covers the whole structure, including the empty mapping and
        // the byte buffer.
        Assert.Equal(LPCSaveString.SaveToString(v), LPCSaveString.SaveToString(back));
        Assert.Equal("a \"b\"\n\\c", back.AsMapping["name"].AsString);
        Assert.True(back.AsMapping[3].IsFloat);
        Assert.True(back.AsMapping["whole"].IsFloat);
        Assert.Equal(-7, back.AsMapping["list"].AsArray[0].AsInt);
        Assert.Equal(new byte[] { 1, 255 }, back.AsMapping["list"].AsArray[2].AsBuffer);
    }

    [Fact]
    public void BrokenTextIsRefused()
    {
        // Each case is incomplete or has an extra token (no closing bracket, a key without its
        // colon, an unclosed string, a second value) and must throw rather than give back a
        // partial value.
        Assert.Throws<FormatException>(() => LPCRestoreString.RestoreFromString("({ 1, 2"));
        Assert.Throws<FormatException>(() => LPCRestoreString.RestoreFromString("([ \"a\" 1 ])"));
        Assert.Throws<FormatException>(() => LPCRestoreString.RestoreFromString("\"open"));
        Assert.Throws<FormatException>(() => LPCRestoreString.RestoreFromString("1 2"));
    }

    [Fact]
    public void DbasePathsSetQueryDeleteAndFireTheirTriggers()
    {
        Dbase d = new Dbase();
        int fired = 0;
        // A trigger on current_room also fires for a set below it, so the next set makes fired 1.
        d.RegisterTriggerField("ui", new string[] { "current_room" }, new Task((para, list) => fired++));

        d.Set("current_room/rno", 12);
        Assert.Equal(12, d.Query<int>("current_room/rno"));
        Assert.Equal(1, fired);
        Assert.Null(d.Query("current_room/none"));
        Assert.Equal(7, d.Query("x/y", 7));
        d.Set("other", "no trigger");
        Assert.Equal(1, fired);

        // Deleting fires the trigger too, so fired reaches 2.
        d.Delete("current_room/rno");
        Assert.Null(d.Query("current_room/rno"));
        Assert.Equal(2, fired);

        // the same name on other fields keeps both; on the same field it replaces the earlier task
        int level = 0;
        d.RegisterTriggerField("ui", new string[] { "level" }, new Task((para, list) => level++));
        d.Set("current_room/rno", 3);
        d.Set("level", 2);
        Assert.Equal(3, fired);
        Assert.Equal(1, level);
        // Registering ui on level again replaces the earlier task, so level goes from 1 to 11 and
        // not to 12.
        d.RegisterTriggerField("ui", new string[] { "level" }, new Task((para, list) => level += 10));
        d.Set("level", 3);
        Assert.Equal(11, level);

        // Removing the name drops its tasks on every field, so no counter moves afterwards.
        d.RemoveTriggerField("ui");
        d.Set("current_room/rno", 1);
        d.Set("level", 4);
        Assert.Equal(3, fired);
        Assert.Equal(11, level);

        // a watched sub-field fires when its parent is set whole, as msg_object_updated sets the top-level fields
        int rno = 0;
        d.RegisterTriggerField("room", new string[] { "current_room/rno" }, new Task((para, list) => rno++));
        d.Set("current_room", LPCRestoreString.RestoreFromString("([\"rno\":5,])"));
        Assert.Equal(1, rno);
    }

    [Fact]
    public void ValuesOfTheWrongKindAreNotReadAsAnother()
    {
        LPCValue s = LPCValueFactory.Create("12");
        // The string "12" is not parsed into a number.
        Assert.Throws<InvalidCastException>(() => s.AsInt);
        Assert.Equal(2.0f, LPCValueFactory.Create(2).AsFloat);
        Assert.Equal(-1, LPCValueFactory.CreateArray().AsArray.IndexOf(LPCValueFactory.Create(5)));
        LPCValue a = LPCValueFactory.CreateArray();
        a.AsArray.Add(LPCValueFactory.Create(5));
        // IndexOf finds a separately created 5, so values are compared by value.
        Assert.Equal(0, a.AsArray.IndexOf(LPCValueFactory.Create(5)));
    }
}

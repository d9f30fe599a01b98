using System.Linq;
using System.Threading;
using GameServerStandIn;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

// MenuFactory's dialogs, as the screens open them, under the UI root "Model" of the first scene
public class DialogTests
{
    /// <summary>
    /// Runs once, before the first test of the class; it creates the root only when the first scene
    /// has none, so a second scene root is never added.
    /// </summary>
    static DialogTests()
    {
        Assert.True(StartTests.started); // its GameConfig holds the tables
        if (GameObject.Find("Model") == null)
            new GameObject("Model");
    }

    // what Scheduler.Update does each frame
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Communicate.Update();
            MsgM.Update();
            Coroutine.Update();
            Engine.Frame();
        }
    }

    // frames until the server stand-in has what it waits for (at most 100)
    static void Until(System.Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            Thread.Sleep(5);
            Frames(1);
        }
    }

    static void Click(GameObject dialog, string button)
    {
        // FindChildDeep searches the whole hierarchy by name, and SendMessage calls OnClick on
        // every component of that child that has it, as a real press would.
        U3DUtil.FindChildDeep(dialog, button).SendMessage("OnClick");
    }

    [Fact]
    public void YesNoDialogShowsItsTextAndRunsTheChosenHandler()
    {
        string chosen = null;
        GameObject dialog = MenuFactory.ShowBoolDialog("Sell it?", "tip", d => chosen = "ok", d => chosen = "cancel");
        // The label is read only after a frame, giving the dialog's start-up code the chance to
        // fill it.
        Frames(1);
        Assert.Equal("Sell it?", U3DUtil.FindChildDeep(dialog, "content").GetComponent<UILabel>().text);
        Click(dialog, "confirmButton");
        Assert.Equal("ok", chosen);

        // The second dialog has an empty tip; here the cancel handler must be the one that runs.
        dialog = MenuFactory.ShowBoolDialog("Leave?", string.Empty, d => chosen = "ok", d => chosen = "cancel");
        Frames(1);
        Click(dialog, "cancelButton");
        Assert.Equal("cancel", chosen);
    }

    [Fact]
    public void NumberInputHandsOnTheNumberAndRefusesAnEmptyOne()
    {
        int got = -1;
        GameObject dialog = MenuFactory.ShowBoolInputIntDialog("How many?", n => got = n);
        // The number is written straight into the input field, without typing, before OK is sent.
        dialog.GetComponent<BoolInputIntDialog>().input.text = "12";
        dialog.GetComponent<BoolInputIntDialog>().ok.SendMessage("OnClick");
        Assert.Equal(12, got);

        got = -1;
        dialog = MenuFactory.ShowBoolInputIntDialog("How many?", n => got = n);
        dialog.GetComponent<BoolInputIntDialog>().input.text = string.Empty;
        dialog.GetComponent<BoolInputIntDialog>().ok.SendMessage("OnClick");
        // An empty input never calls the handler, so got keeps its -1 sentinel.
        Assert.Equal(-1, got);
    }

    [Fact]
    public void ServerMenuOpensTheTalkDialogAndTheChosenItemGoesBackOrAnswersYesWhenItOnlyAsksToBeSure()
    {
        using (GameServer server = new GameServer(0))
        {
            Assert.True(Communicate.Connect("127.0.0.1", server.port));
            // With 200 letters, the text is still being written after three frames.
            string words = new string('x', 200);
            // The menu is in LPC save form: ([ ]) is a mapping and ({ }) an array, each entry
            // ending in a comma.
            LPCValue menu = LPCRestoreString.RestoreFromString("([\"content\":\"" + words + "\",\"tip\":\"\",\"items\":({([\"name\":\"buy\",\"type\":\"shop\",]),([\"name\":\"bye\",\"type\":\"close\",]),}),])");
            ME.dbase.Set("current_menu/parsed", menu);
            Assert.True(MenuFactory.ShowMenu());
            // the words are written letter by letter; a press on the dialog writes the rest at once
            Frames(3);
            DialogContent content = MenuFactory.dialog.GetComponent<Dialog>().dcOb;
            // The dialog puts the colour code [d9d9d9] before the text; inequality here shows the
            // writing is not yet done.
            Assert.NotEqual("[d9d9d9]" + words, content.stOb.text);
            content.dialogBgOb.SendMessage("OnClick");
            Frames(3);
            Assert.Equal("[d9d9d9]" + words, content.stOb.text);
            Frames(20);
            GameObject item = Dialog.items[0];
            Assert.Equal("[d9d9d9]buy", item.GetComponent<DialogItem>().stOb.text);
            item.SendMessage("OnClick");
            Until(() => server.Last("CMD_SELECT_MENU_ITEM") != null);
            Assert.Equal("buy", server.Last("CMD_SELECT_MENU_ITEM").AsMapping["curr_menu"].AsMapping["name"].AsString);

            // a menu that only asks to be sure is answered yes with its flag, and shows nothing
            ME.dbase.Set("current_menu/parsed", LPCRestoreString.RestoreFromString("([\"sure_flag\":\"7\",\"content\":\"\",\"tip\":\"\",\"items\":({}),])"));
            Assert.True(MenuFactory.ShowMenu());
            Until(() => server.Last("CMD_USER_SURE_RESULT") != null);
            Assert.Equal(7, server.Last("CMD_USER_SURE_RESULT").AsMapping["flag"].AsInt);
            Assert.Equal(1, server.Last("CMD_USER_SURE_RESULT").AsMapping["answer"].AsInt);
            Assert.Empty(Dialog.items);

            // a yes/no menu: confirmed, its first item goes back; cancelled, its second
            foreach (string button in new[] { "confirmButton", "cancelButton" })
            {
                ME.dbase.Set("current_menu/parsed", LPCRestoreString.RestoreFromString("([\"content\":\"sure?\",\"tip\":\"\",\"extend\":\"confirm_and_cancel\",\"items\":({([\"name\":\"yes\",]),([\"name\":\"no\",]),}),])"));
                Assert.True(MenuFactory.ShowMenu());
                Frames(2);
                Click(MenuFactory.dialog, button);
                // The count carries over from the first menu, which sent one select command.
                // Confirm makes it 2 and cancel makes it 3, so the wait cannot be satisfied by an
                // earlier command.
                Until(() => server.Received.Count(c => c.Key == "CMD_SELECT_MENU_ITEM") == (button == "confirmButton" ? 2 : 3));
                Assert.Equal(button == "confirmButton" ? "yes" : "no", server.Last("CMD_SELECT_MENU_ITEM").AsMapping["curr_menu"].AsMapping["name"].AsString);
                // Either button closes the yes/no menu's dialog.
                Assert.Null(MenuFactory.dialog);
            }
            Communicate.Disconnect();
        }
    }

    // the server's talk in the city: a second menu replaces the one open (its items go), a page with one "confirm" item
    // goes on with the next-page button, which sends that item; leaving the level closes a menu and tells the server nothing
    [Fact]
    public void TheServersTalkIsReplacedByItsNextMenuAndPagedOnWithTheNextPageButton()
    {
        using (BagTests bag = new BagTests())
        {
            bag.Push("msg_menu_opened", "([\"content\":\"hello\",\"tip\":\"\",\"items\":({([\"name\":\"buy\",]),([\"name\":\"bye\",\"type\":\"close\",]),}),])");
            Assert.True(Program.RunUntil(() => Dialog.items.Count == 2, 400));
            bag.Push("msg_menu_opened", "([\"content\":\"page1\",\"tip\":\"\",\"items\":({([\"name\":\"more\",\"type\":\"confirm\",]),}),])");
            // The second menu replaces the first. Waiting on the next-page button shows the page
            // with one confirm item has been laid out.
            Assert.True(Program.RunUntil(() => MenuFactory.dialog != null && MenuFactory.dialog.GetComponent<Dialog>().dcOb.nextPageButton.gameObject.activeSelf, 400));
            // Object is UnityEngine.Object here, since System is not imported; exactly one Dialog
            // must remain.
            Assert.Single(Object.FindObjectsOfType(typeof(Dialog)));
            Assert.Empty(Dialog.items);
            DialogContent content = MenuFactory.dialog.GetComponent<Dialog>().dcOb;
            Assert.Equal("[d9d9d9]page1", content.stOb.text);
            content.nextPageButton.SendMessage("OnClick");
            Assert.True(Program.RunUntil(() => bag.server.Last("CMD_SELECT_MENU_ITEM") != null, 100));
            // A count of exactly one shows the next-page press sent the item once.
            Assert.Equal(1, bag.server.Received.Count(c => c.Key == "CMD_SELECT_MENU_ITEM"));
            LPCMapping item = bag.server.Last("CMD_SELECT_MENU_ITEM").AsMapping["curr_menu"].AsMapping;
            Assert.Equal("more", item["name"].AsString);
            Assert.Equal("confirm", item["type"].AsString);

            // the next page, left unanswered for an instance
            bag.Push("msg_menu_opened", "([\"content\":\"page2\",\"tip\":\"\",\"items\":({([\"name\":\"more\",\"type\":\"confirm\",]),}),])");
            Assert.True(Program.RunUntil(() => MenuFactory.dialog != null && MenuFactory.dialog.GetComponent<Dialog>().dcOb.stOb.text == "[d9d9d9]page2", 400));
            // Entering level 2001 as an instance closes the open menu. The count still being 1
            // shows nothing was sent for the second page.
            bag.Enter(2001, "Instance");
            Assert.Null(MenuFactory.dialog);
            Assert.Equal(1, bag.server.Received.Count(c => c.Key == "CMD_SELECT_MENU_ITEM"));
        }
    }
}

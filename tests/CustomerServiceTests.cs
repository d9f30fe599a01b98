using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using GameServerStandIn;
using Logic;
using UnityEngine;
using Xunit;

// Customer service (opened as SystemMenu's contact button opens it) over the web stand-in at comm.ini's webgm
public class CustomerServiceTests : IDisposable
{
    // (the web first: the city built at login asks it for answered questions)
    readonly CustomerServiceWeb web = new CustomerServiceWeb(17780);
    /// <summary>
    /// Field initializers run in textual order, so the web above is already listening when this
    /// logs in.
    /// </summary>
    readonly BagTests bag = new BagTests();

    public void Dispose()
    {
        // The answered-question count is static, so it is reset here or the next test's city would
        // start with this test's hint.
        SystemBtnHint.csNum = 0;
        web.Dispose();
        bag.Dispose();
    }

    static string Info()
    {
        return CustomerServiceUI.instance.infoPanel.scrollText.GetComponentInChildren<UILabel>().text;
    }

    // the screen's own requests to the web still running (their answers may come in any order, as WWW's do)
    static bool Requesting()
    {
        // Reads the non-public static "services" list and matches each entry's "owner" field
        // against the screen. If either field is renamed, GetField returns null and this throws
        // instead of returning false.
        var services = (System.Collections.IList)typeof(Coroutine).GetField("services", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null);
        foreach (object s in services)
            if ((GameObject)s.GetType().GetField("owner").GetValue(s) == CustomerServiceUI.instance.gameObject)
                return true;
        return false;
    }

    void Menu(int i)
    {
        CustomerServiceUI.instance.menus[i].SendMessage("OnClick");
        // A condition that is never true lets the two-frame bound run out, so the new panel gets
        // two frames to build.
        Program.RunUntil(() => false, 2);
    }

    [Fact]
    public void AQuestionAskedIsAnsweredByTheGmAddedToAndClosedIntoTheHistory()
    {
        // Static and read when the screen opens, so it must be set before Open. 0 opens on the
        // answers panel, menus[0].
        CustomerServiceUI.selectDefault = 0;
        FullScreenUICtr.Open("prefabs/CustomerService/ui_CustomerService", prefab =>
        {
            GameObjectLoader.InstantiateLayer(prefab, FullScreenHardPoint.instance.gameObject.transform);
        });
        Assert.True(Program.RunUntil(() => CustomerServiceUI.instance != null, 100));
        Program.RunUntil(() => false, 3);
        // The screen's first requests may still be running after three frames. Waiting until none
        // remain keeps their late answers from redrawing the grid mid-test.
        Assert.True(Program.RunUntil(() => !Requesting(), 400));

        // the answers of the first kind
        CS_QuestionAnswerUI qa = CustomerServiceUI.instance.panels[0].GetComponent<CS_QuestionAnswerUI>();
        // Single() throws unless the web's first kind holds exactly one answer.
        AnswersItem answer = qa.grid.GetComponentsInChildren<AnswersItem>().Single();
        // only the chosen menu and kind are marked, no answer before one is clicked
        Assert.Equal(new[] { CustomerServiceUI.instance.menus[0] }, CustomerServiceUI.instance.menus.Where(m => U3DUtil.FindChild(m, "Mask").activeSelf));
        Assert.Equal(new[] { qa.options[0], qa.options[0] }, BagTests.Marked(qa.gameObject, "Mask").Concat(BagTests.Marked(qa.gameObject, "Selected")));
        answer.SendMessage("OnClick");
        Assert.Equal(new[] { answer.gameObject }, BagTests.Marked(qa.grid.gameObject, "Selected"));
        Assert.Contains("在登录界面找回密码", Info());

        // searching the answers: under two letters the query button stays grey; the answers whose title holds the text
        // are listed, and none found is told
        qa.input.SendMessage("OnInput", "充");
        Assert.True(GrayCtr.IsGray(qa.queryBtn));
        qa.input.SendMessage("OnInput", "值");
        Assert.False(GrayCtr.IsGray(qa.queryBtn));
        qa.queryBtn.SendMessage("OnClick");
        Assert.Equal(new[] { "充值没有到账" }, qa.grid.GetComponentsInChildren<AnswersItem>().Select(a => a.GetComponentInChildren<UILabel>().text));
        // The button greys again once the search has run.
        Assert.True(GrayCtr.IsGray(qa.queryBtn));
        qa.input.SendMessage("OnInput", "删号");
        qa.queryBtn.SendMessage("OnClick");
        Assert.Empty(qa.grid.GetComponentsInChildren<AnswersItem>());
        Assert.Equal(L.CS_QuestionAnswerUI_12, MessageM.dialog.GetComponent<MessageDialog>().contentOb.text);

        // asking: nothing is sent without a title and a text
        Menu(1);
        CS_AskUI ask = CustomerServiceUI.instance.panels[1].GetComponent<CS_AskUI>();
        Assert.Equal(new[] { ask.options[0], ask.options[0] }, BagTests.Marked(ask.gameObject, "Mask").Concat(BagTests.Marked(ask.gameObject, "Selected")));
        Assert.True(GrayCtr.IsGray(CustomerServiceUI.instance.infoPanel.GetButton(1)));
        ask.titleInput.SendMessage("OnInput", "卡住了");
        Assert.True(GrayCtr.IsGray(CustomerServiceUI.instance.infoPanel.GetButton(1)));
        ask.descInput.SendMessage("OnInput", "进不了副本");
        // the title typed on stops at 18 letters (its maxChars)
        ask.titleInput.SendMessage("OnInput", "，第三章的副本从昨天起一直进不去了");
        CustomerServiceUI.instance.infoPanel.GetButton(1).SendMessage("OnClick");
        // false lists the account's open questions and true its closed ones, as the waits after
        // closing and removing show.
        Assert.True(Program.RunUntil(() => web.Titles(ME.user.Query<string>("account"), false).Count == 1, 200));
        Assert.Equal("卡住了，第三章的副本从昨天起一直进不去了".Substring(0, 18), web.Titles(ME.user.Query<string>("account"), false)[0]);
        // the screen has its answer (it then forgets the open questions it had read)
        Assert.True(Program.RunUntil(() => ask.titleInput.text == string.Empty, 200));

        // the GM's answer is read in the open questions, which then is closed
        web.Reply(1, "请重新登录");
        Menu(2);
        CS_FeedbackUI feedback = CustomerServiceUI.instance.panels[2].GetComponent<CS_FeedbackUI>();
        // items[0] shows only once the open questions are read. The open questions are read only
        // after the reply is in.
        Assert.True(Program.RunUntil(() => feedback.items[0].activeSelf && !Requesting(), 200));
        Assert.Empty(BagTests.Marked(feedback.gameObject, "Selected"));
        feedback.items[0].SendMessage("OnClick");
        Assert.Equal(new[] { feedback.items[0] }, BagTests.Marked(feedback.gameObject, "Selected"));
        Assert.True(Program.RunUntil(() => Info().Contains("请重新登录"), 200));
        Assert.Contains("进不了副本", Info());

        // more words on the question, typed in the chat dialog, are shown with it
        Assert.True(bag.Press(CustomerServiceUI.instance.infoPanel, feedback.addToIcon.name));
        ChatDialog chat = UnityEngine.Object.FindObjectOfType<ChatDialog>();
        Assert.True(GrayCtr.IsGray(chat.confirmBtn.gameObject));
        Program.RunUntil(() => false, 2); // (its input takes typing from its second frame)
        chat.input.SendMessage("OnInput", "还是不行");
        chat.confirmBtn.SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => Info().Contains("还是不行"), 200));

        // Button 3 closes the question, and only after the confirm dialog is pressed.
        CustomerServiceUI.instance.infoPanel.GetButton(3).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        // (closed, the open questions are fetched again and the history read afresh)
        Assert.True(Program.RunUntil(() => web.Titles(ME.user.Query<string>("account"), true).Count == 1 && CustomerServiceUI.instance.feedbackDataCount == 0, 200));
        Menu(3);
        CS_HistoryUI history = CustomerServiceUI.instance.panels[3].GetComponent<CS_HistoryUI>();
        Assert.True(Program.RunUntil(() => history.items[0].activeSelf && !Requesting(), 200));
        Assert.Empty(BagTests.Marked(history.gameObject, "Selected"));
        Assert.Contains("卡住了", U3DUtil.FindChild(history.items[0], "Desc").GetComponent<UILabel>().text);

        // a closed question is read with its answer, then removed once asked
        history.items[0].SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => Info().Contains("请重新登录"), 200));
        // On the history panel button 1 removes the closed question, again behind a confirm
        // dialog.
        CustomerServiceUI.instance.infoPanel.GetButton(1).SendMessage("OnClick");
        Program.RunUntil(() => false, 2);
        U3DUtil.FindChildDeep(MenuFactory.dialog, "confirmButton").SendMessage("OnClick");
        Assert.True(Program.RunUntil(() => web.Titles(ME.user.Query<string>("account"), true).Count == 0 && !history.items[0].activeSelf, 200));
    }
    // a question asked earlier and answered by the GM lights the system button when the city is built again; the system
    // button's menu has the contact button, which opens the customer service at the open questions, and the hint goes
    [Fact]
    public void AnAnsweredQuestionLightsTheSystemButtonUntilTheContactButtonOpensTheOpenQuestions()
    {
        // Posts straight to the web on the port it was built with, so no screen is needed to ask.
        // Type 1 is the kind replied to below.
        using (HttpClient http = new HttpClient())
            http.PostAsync("http://127.0.0.1:17780/send", new FormUrlEncodedContent(new Dictionary<string, string>
                { { "account", ME.user.Query<string>("account") }, { "title", "卡住了" }, { "type", "1" }, { "desc", "进不了副本" } })).Wait();
        // Replied before the city is built, so the answered question is there when the city asks.
        web.Reply(1, "请重新登录");
        bag.Enter(1001, "WorldMap");
        bag.Enter(1002, "Pathing");
        SystemBtnHint hint = null;
        Assert.True(Program.RunUntil(() => (hint = SystemBtnHint.instance) != null && hint.hint.activeSelf, 200));
        // One answered question gives a count of "1".
        Assert.Equal("1", hint.numLabel.text);

        hint.SendMessage("OnClick");
        SystemMenu menu = null;
        Assert.True(Program.RunUntil(() => (menu = UnityEngine.Object.FindObjectOfType<SystemMenu>()) != null, 100));
        // its contact button glows
        Assert.NotNull(menu.contactServiceBtn.GetComponent<EffectHintTool>());
        menu.contactServiceBtn.SendMessage("OnClick");
        // The hint goes on the click itself, before the screen has loaded.
        Assert.False(hint.hint.activeSelf);
        Assert.True(Program.RunUntil(() => CustomerServiceUI.instance != null && CustomerServiceUI.instance.panels[2].activeSelf, 100));
        Assert.True(Program.RunUntil(() => !Requesting(), 400));

        // its return (Destroy alone) leaves the city as it was, the full screen's black mask taken down
        Assert.True(FullScreenHardPoint.instance.transform.Find("Mask").gameObject.activeSelf);
        CustomerServiceUI.instance.infoPanel.GetButton(0).SendMessage("OnClick");
        // A child count of one means only the Mask is left under the hard point.
        Assert.True(Program.RunUntil(() => CustomerServiceUI.instance == null && FullScreenHardPoint.instance.transform.childCount == 1, 100));
        // The mask comes down a frame or more after the screen is destroyed.
        Program.RunUntil(() => false, 2);
        Assert.False(FullScreenHardPoint.instance.transform.Find("Mask").gameObject.activeSelf);
    }
}

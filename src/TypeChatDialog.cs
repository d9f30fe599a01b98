/*
 * ShowChatDialog loads the dialog prefab, instantiates it under the scene object named Model, and
 * wires its buttons. Send reads the input text before destroying the dialog, then passes it with
 * ChatUIM.uiForSendType to the handler; close only destroys it. If the prefab or Model is missing,
 * nothing is shown and the handler is never called.
 */
using UnityEngine;

/// <summary>
/// 输入一句话发出去的对话框；发到界面聊天的频道（ChatUIM.uiForSendType）
/// </summary>
public class TypeChatDialog : MonoBehaviour
{
    public delegate void SendHandler(string text, int sandType);

    public UILabel title;
    public UIInput input;
    public CButton sendBtn;
    public CButton closeBtn;
    SendHandler send;

    public static void ShowChatDialog(string title, SendHandler send)
    {
        GameObject prefab = ResourceLoader<GameObject, DefaultParser>.RawObject("prefabs/dialog/TypeChatDialog");
        GameObject parent = GameObject.Find("Model");
        if (prefab == null || parent == null)
            return;
        TypeChatDialog dlg = GameObjectLoader.Instantiate(prefab, parent.transform).GetComponent<TypeChatDialog>();
        dlg.send = send;
        dlg.title.text = title;
        dlg.sendBtn.ClickHandler += delegate(GameObject sender)
        {
            // Read before Destroy; dlg stays usable for the rest of this callback because the
            // platform's Destroy takes effect later in the frame.
            string text = dlg.input.text;
            Destroy(dlg.gameObject);
            // The channel is read at click time, not when the dialog opened.
            if (dlg.send != null)
                dlg.send(text, ChatUIM.uiForSendType);
        };
        dlg.closeBtn.ClickHandler += delegate(GameObject sender) { Destroy(dlg.gameObject); };
    }
}

/// <summary>
/// 一行文字的一项：content 显示在它物体的 UILabel 上
/// </summary>
public class TextScrollableItem : ScrollableItem
{
    public string content;

    public override void Appear()
    {
        // Uses the first UILabel found under the item's object and sets content on it before the
        // base Appear runs.
        UILabel label = itemGameObject.GetComponentInChildren<UILabel>();
        if (label != null)
            label.text = content;
        base.Appear();
    }
}

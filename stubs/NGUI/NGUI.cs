// Stand-in for NGUI (not NGUI's code): a small working replacement of the widgets the scripts use. Texts,
// colours, checked state and its event, input submit, grid layout, listener delegates and scroll values
// work; nothing is drawn.
using System;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { Center, Right, BottomLeft }

    [SerializeField] Color mColor = Color.white;
    [SerializeField] Pivot mPivot = Pivot.Center;
    [SerializeField] int mDepth;
    [SerializeField] Material mMat;

    public Color color { get { return mColor; } set { mColor = value; } }

    public float alpha { get { return mColor.a; } set { mColor.a = value; } }

    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }

    public int depth { get { return mDepth; } set { mDepth = value; } }

    public virtual Material material { get { return mMat; } set { mMat = value; } }

    public virtual Texture mainTexture
    {
        get { return material == null ? null : material.mainTexture; }
        set { if (material == null) material = new Material(); material.mainTexture = value; }
    }

    /// <summary>
    /// Does nothing in this stub, whereas NGUI's MakePixelPerfect snaps the widget's position and
    /// scale to whole pixels of its texture or sprite.
    /// </summary>
    public virtual void MakePixelPerfect() { }
}

public class UIFont : MonoBehaviour
{
    public enum SymbolStyle { None, Colored }

    public Font dynamicFont;
    public int dynamicFontSize = 16;
    [SerializeField] int mSize = 16;

    public int size { get { return mSize; } }

    /// <summary>Printed size in units of the font size: characters across, lines down ([...] colour codes left out when encoding).</summary>
    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        if (encoding) text = System.Text.RegularExpressions.Regex.Replace(text, @"\[([0-9a-fA-F]{6}|-)\]", string.Empty);
        string[] lines = text.Split('\n');
        // Each character counts as one font size wide here, whatever its glyph, whereas NGUI adds
        // up the advance of each glyph.
        return new Vector2(lines.Max(l => l.Length), lines.Length);
    }
}

public class UILabel : UIWidget
{
    [SerializeField] string mText = string.Empty;
    [SerializeField] UIFont mFont;
    public int lineWidth, maxLineCount;
    public bool supportEncoding = true;
    public UIFont.SymbolStyle symbolStyle;

    public string text { get { return mText; } set { mText = value ?? string.Empty; } }

    public UIFont font { get { return mFont; } set { mFont = value; } }

    // 文字占的大小，以字号为单位：最长一行的字数、行数
    public Vector2 relativeSize
    {
        get
        {
            // Unlike CalculatePrintedSize above, colour codes count as characters here and
            // lineWidth never wraps, whereas NGUI's label measures its wrapped text through its
            // font.
            string[] lines = mText.Split('\n');
            int width = 0;
            foreach (string l in lines) width = Math.Max(width, l.Length);
            return new Vector2(width, lines.Length);
        }
    }
}

public class UIAtlas : MonoBehaviour
{
    public Material spriteMaterial;
}

public class UISprite : UIWidget
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName = string.Empty;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }

    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }

    /// <summary>
    /// This stub only checks that a name is set, whereas NGUI's isValid also needs the atlas to
    /// hold a sprite of that name.
    /// </summary>
    public bool isValid { get { return mAtlas != null && !string.IsNullOrEmpty(mSpriteName); } }

    public override Material material { get { return mAtlas == null ? base.material : mAtlas.spriteMaterial; } set { base.material = value; } }
}

public class UISlicedSprite : UISprite { }

public class UITexture : UIWidget
{
    [SerializeField] Texture mTexture;
    [SerializeField] Shader mShader;

    public override Texture mainTexture { get { return mTexture; } set { mTexture = value; } }

    public Shader shader { get { return mShader; } set { mShader = value; } }
}

public class UIPanel : MonoBehaviour
{
    public Vector4 clipRange;
    public bool widgetsAreStatic;
}

public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth = 200f, cellHeight = 200f;
    public bool repositionNow, sorted, hideInactive = true;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    /// <summary>Lays the children out in cells, row by row.</summary>
    public void Reposition()
    {
        int x = 0, y = 0;
        var children = transform.children.Where(t => t.gameObject.activeSelf || !hideInactive);
        if (sorted) children = children.OrderBy(t => t.name, StringComparer.Ordinal);
        foreach (Transform t in children.ToList())
        {
            float z = t.localPosition.z;
            t.localPosition = new Vector3(cellWidth * x, -cellHeight * y, z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}

public class UIInput : MonoBehaviour
{
    public enum KeyboardType { Default }

    public delegate void OnSubmit(string inputString);

    public UILabel label;
    public int maxChars;
    public bool selected;
    public Color activeColor = Color.white;
    public KeyboardType type;
    public OnSubmit onSubmit, onChanged;
    [SerializeField] string mText = string.Empty;

    public string text
    {
        get { return mText; }
        set
        {
            mText = value ?? string.Empty;
            if (label != null) label.text = mText;
        }
    }

    /// <summary>What the Enter key does: hands the text to onSubmit.</summary>
    public void Submit()
    {
        if (onSubmit != null) onSubmit(mText);
    }

    // what typing does: the characters join the text, up to maxChars, and onChanged is told; a disabled input takes none
    void OnInput(string input)
    {
        // In this stub every character, backspace and Enter included, is appended as text, whereas
        // NGUI's input deletes a character on backspace and submits on Enter.
        if (!enabled) return;
        if (maxChars > 0 && mText.Length + input.Length > maxChars)
            input = input.Substring(0, Mathf.Max(0, maxChars - mText.Length));
        text = mText + input;
        if (onChanged != null) onChanged(mText);
    }
}

public class UICheckbox : MonoBehaviour
{
    public delegate void OnStateChange(bool state);

    public OnStateChange onStateChange;
    // the object that the prefab has told of each change, by the name of its method
    public GameObject eventReceiver;
    public string functionName;
    [SerializeField] bool mChecked = true;

    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            // This stub has no radioButtonRoot grouping, whereas in NGUI, checking a box in a
            // group unchecks the other boxes in it.
            if (mChecked == value) return;
            mChecked = value;
            if (onStateChange != null) onStateChange(value);
            if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
                eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    // a tap ticks or unticks the box
    void OnClick() { isChecked = !isChecked; }
}

public class UIScrollBar : MonoBehaviour
{
    public delegate void OnScrollBarChange(UIScrollBar sb);

    public OnScrollBarChange onChange;
    [SerializeField] float mScroll;

    public float scrollValue
    {
        get { return mScroll; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mScroll) return;
            mScroll = v;
            if (onChange != null) onChange(this);
        }
    }
}

public class UIDraggablePanel : MonoBehaviour
{
    public float scrollWheelFactor;

    public void ResetPosition() { transform.localPosition = Vector3.zero; }

    /// <summary>
    /// This stub moves the panel at once by delta times scrollWheelFactor, whereas NGUI adds the
    /// scroll up and applies it with momentum over later frames.
    /// </summary>
    public void Scroll(float delta) { transform.localPosition += new Vector3(0, delta * scrollWheelFactor, 0); }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);

    public VoidDelegate onClick;
    public BoolDelegate onSelect;

    void OnClick() { if (onClick != null) onClick(gameObject); }

    void OnSelect(bool selected) { if (onSelect != null) onSelect(gameObject, selected); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener ?? go.AddComponent<UIEventListener>();
    }
}

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public GameObject current;
    }

    public static MouseOrTouch currentTouch;
    public static RaycastHit lastHit;
    public static Camera currentCamera;
    public static Vector2 lastTouchPosition;
    public static GameObject selectedObject;
    public static GameObject hoveredObject;
}

public class UIRoot : MonoBehaviour
{
    public static void Broadcast(string funcName) { Broadcast(funcName, null); }

    public static void Broadcast(string funcName, object param)
    {
        foreach (UnityEngine.Object root in FindObjectsOfType(typeof(UIRoot)))
            ((UIRoot)root).BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
    }
}

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }

    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab);
        Attach(parent, go);
        return go;
    }

    static void Attach(GameObject parent, GameObject go)
    {
        if (parent == null) return;
        Transform t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
    }

    public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
}

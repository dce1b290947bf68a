// Stand-in for the syvelin.Unity 3D GUI toolkit, a renderer that cannot be had here: it keeps every
// value that the project sets so that a run or a test can read it, and draws nothing. The user's
// taps are public methods (Tap and the like) that raise what a real tap would.
using System;
using UnityEngine;

namespace syvelin.Unity
{
    public class ResourcesManager
    {
        // The art is not part of the scripts: a blank placeholder texture named after the id.
        public Texture2D GetTexture2D(string id)
        {
            return new Texture2D { name = id };
        }
    }
}

namespace syvelin.Unity.Gui
{
    public class Skin
    {
        public Color32 selectionColor, eveSelectionColor, eveBackgroundColorB;
        public float disableFactor;
    }

    public static class System
    {
        public static Skin skin = new Skin
        {
            selectionColor = new Color32(0, 150, 220, 255),
            eveSelectionColor = new Color32(255, 160, 0, 255),
            eveBackgroundColorB = new Color32(30, 30, 30, 255),
            disableFactor = 0.5f
        };

        // The pop-up shown on the pop-up layer, or null.
        public static syvelinIGui3dEvePopUpProController popUp;

        public static syvelinIGui3dButtonProController CreateButton()
        {
            return new syvelinGui3dButtonProController(new GameObject("_button"));
        }

        public static void ShowLayerPopUp(syvelinIGui3dEvePopUpProController popUpGfx)
        {
            popUp = popUpGfx;
        }

        public static void HideLayerPopUp()
        {
            popUp = null;
        }
    }
}

public delegate void syvelinGui3dEveRowChildComponentProEvent();
public delegate void syvelinGui3dEveRowProEvent(syvelinIGui3dEveRowProController sender);

public interface syvelinIGui3dBaseController
{
    syvelinIGui3dItem item { get; }
    void Update();
}

public interface syvelinIGui3dItem
{
    syvelinGui3dItem.EVisualStyle eVisualStyle { get; set; }
    syvelinGui3dMesh mesh { get; }
    GameObject gameObject { get; }
    Transform transform { get; }
    Vector3 size { get; set; }
    int layer { get; set; }
    float transparency { get; set; }
    bool isInteractive { get; set; }
    event Action<float, float> onScreenChangedCallback;
    event Action<GameObject, int> onLayerChangedCallback;
    event Action<syvelinIGui3dItem, Vector3, Vector3> onSizeChangedCallback;
    event Action<float> onTransparencyCallback;
    void AlignToScreen(syvelinGui3dItem.EAlignment alignment);
    void Tap();
}

public class syvelinGui3dItem : MonoBehaviour, syvelinIGui3dItem
{
    public enum EVisualStyle { NONE, RowStyle, IconStyle, SummaryStyle }
    public enum EAlignment { Center, FullScreen }

    Vector3 _size = new Vector3(1, 1);
    float _transparency;
    public EVisualStyle eVisualStyle { get; set; } = EVisualStyle.RowStyle;
    public syvelinGui3dMesh mesh { get; } = new syvelinGui3dMesh();
    public bool isInteractive { get; set; } = true;
    public EAlignment alignment { get; private set; }
    public event Action<float, float> onScreenChangedCallback;
    public event Action<GameObject, int> onLayerChangedCallback;
    public event Action<syvelinIGui3dItem, Vector3, Vector3> onSizeChangedCallback;
    public event Action<float> onTransparencyCallback;
    // Raised by a tap that reaches the item; the widget that owns the item decides what it does.
    public event Action onTapCallback;

    public Vector3 size
    {
        get { return _size; }
        set
        {
            Vector3 previous = _size;
            _size = value;
            if (!previous.Equals(value) && onSizeChangedCallback != null) onSizeChangedCallback(this, value, previous);
        }
    }

    public int layer
    {
        get { return gameObject.layer; }
        set
        {
            int previous = gameObject.layer;
            gameObject.layer = value;
            if (previous != value && onLayerChangedCallback != null) onLayerChangedCallback(gameObject, previous);
        }
    }

    public float transparency
    {
        get { return _transparency; }
        set
        {
            bool changed = _transparency != value;
            _transparency = value;
            if (changed && onTransparencyCallback != null) onTransparencyCallback(value);
        }
    }

    public void AlignToScreen(EAlignment alignment)
    {
        this.alignment = alignment;
    }

    // The user's tap: it reaches the owner only while the item is interactive and active.
    public void Tap()
    {
        if (isInteractive && gameObject.activeInHierarchy && onTapCallback != null)
        {
            onTapCallback();
        }
    }
}

public class syvelinGui3dMesh
{
    public Color32 color = Color.white;
    public Texture2D texture;
    public Vector2 textureSize = new Vector2(1, 1);
    public Vector2 textureOffset;
    public Vector3 scale = Vector3.one;
    public bool isTrasparent;

    // The renderer rebuilds the mesh here; the stand-in draws nothing.
    public void Update()
    {
    }
}

public interface syvelinIGui3dMeshText
{
    string text { get; set; }
    TextAnchor anchor { get; set; }
    Vector2 offset { get; }
    void Update();
}

// A text mesh is a component of the GameObject that shows it.
public class syvelinGui3dMeshText : MonoBehaviour, syvelinIGui3dMeshText
{
    public string text { get; set; } = "";
    public TextAnchor anchor { get; set; }
    public Vector2 offset { get; set; }

    // The renderer lays the text out here; the stand-in draws nothing.
    public void Update()
    {
    }
}

public interface syvelinIGui3dButtonProController : syvelinIGui3dBaseController
{
    syvelinIGui3dMeshText text { get; }
    Action<syvelinIGui3dButtonProController, syvelinGui3dButtonProController.EGfxState> onGfxStateCallback { get; set; }
    Action<syvelinIGui3dButtonProController> onClickedCallback { get; set; }
}

public class syvelinGui3dButtonProController : syvelinIGui3dButtonProController
{
    public enum EGfxState { Normal, Pressed }

    readonly syvelinGui3dItem _item;
    readonly syvelinGui3dMeshText _text;
    public syvelinIGui3dItem item { get { return _item; } }
    public syvelinIGui3dMeshText text { get { return _text; } }
    public Action<syvelinIGui3dButtonProController, EGfxState> onGfxStateCallback { get; set; }
    public Action<syvelinIGui3dButtonProController> onClickedCallback { get; set; }

    public syvelinGui3dButtonProController(GameObject gameObject)
    {
        _item = gameObject.AddComponent<syvelinGui3dItem>();
        _text = gameObject.AddComponent<syvelinGui3dMeshText>();
        _item.onTapCallback += () =>
        {
            if (onGfxStateCallback != null) onGfxStateCallback(this, EGfxState.Pressed);
            if (onClickedCallback != null) onClickedCallback(this);
            if (onGfxStateCallback != null) onGfxStateCallback(this, EGfxState.Normal);
        };
    }

    public void Update()
    {
        _item.mesh.Update();
        text.Update();
    }
}

public interface syvelinIGui3dEveRowProController : syvelinIGui3dBaseController
{
    syvelinIGui3dMeshText text { get; }
    bool isMapStyle { get; set; }
    bool withoutBackground { get; set; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    syvelinGui3dEveRowProEvent onClickedCallback { get; set; }
}

// The plain row: a label on a background, with the bars and flags that every row has.
public class syvelinGui3dEveRowProController : syvelinIGui3dEveRowProController
{
    syvelinGui3dItem _item;
    syvelinGui3dMeshText _text;
    public syvelinIGui3dItem item { get { return _item; } }
    public syvelinIGui3dMeshText text { get { return _text; } }
    public bool isFeedbackBarVisible { get; set; }
    public bool isArrowSubMenuVisible { get; set; }
    public bool isConfirmActionBarVisible { get; set; }
    public bool IsHide { get; set; }
    public bool IsDisable { get; set; }
    public bool ignoreOptions { get; set; }
    public bool isMapStyle { get; set; }
    public bool withoutBackground { get; set; }
    public bool boldText { get; set; }
    public float overflowScale { get; set; } = 1;
    public syvelinGui3dEveRowProEvent onClickedCallback { get; set; }

    // The row's item and label live on the behaviour's GameObject.
    public void onAwake(MonoBehaviour behaviour)
    {
        _item = behaviour.gameObject.GetComponent<syvelinGui3dItem>() ?? behaviour.gameObject.AddComponent<syvelinGui3dItem>();
        _text = behaviour.gameObject.AddComponent<syvelinGui3dMeshText>();
        _item.onTapCallback += () =>
        {
            if (!IsDisable && onClickedCallback != null) onClickedCallback(this);
        };
    }

    // A destroyed row takes no more clicks.
    public void onDestroy()
    {
        onClickedCallback = null;
    }

    public void Update()
    {
        _item.mesh.Update();
        text.Update();
    }
}

// What every stand-in row of the toolkit has: the plain row under it, gui behaviour, timer mode.
public interface syvelinIGui3dEveRowStandInController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinIGui3dMeshText text { get; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    bool isFeedbackBarVisible { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
}

public abstract class syvelinGui3dEveRowStandInController : syvelinIGui3dEveRowStandInController
{
    readonly syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
    public bool IsHide { get { return _baseItem.IsHide; } set { _baseItem.IsHide = value; } }
    public bool IsDisable { get { return _baseItem.IsDisable; } set { _baseItem.IsDisable = value; } }
    public bool isFeedbackBarVisible { get { return _baseItem.isFeedbackBarVisible; } set { _baseItem.isFeedbackBarVisible = value; } }
    public bool isTimerMode { get; set; }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    protected syvelinGui3dEveRowStandInController(GameObject gameObject)
    {
        _baseItem.onAwake(gameObject.AddComponent<syvelinGui3dItem>());
        ((syvelinGui3dItem)item).onTapCallback += () => userAction(onTap);
    }

    public void Update()
    {
        _baseItem.Update();
    }

    // What a tap on the row does outside timer mode; most rows do nothing more.
    protected virtual void onTap()
    {
    }

    // A user action reaches the row only while it is interactive, enabled and active. In timer mode
    // it raises the child-component click instead, unless the row ignores options.
    protected void userAction(Action action)
    {
        if (!item.isInteractive || IsDisable || !item.gameObject.activeInHierarchy)
        {
            return;
        }
        if (isTimerMode && !_baseItem.ignoreOptions)
        {
            if (onClickComponentCallback != null) onClickComponentCallback();
            return;
        }
        action();
    }
}

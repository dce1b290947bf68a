/*
 * Adds a clickable icon button to a base row controller and keeps the two in step. onAwake wakes
 * the wrapped row, subscribes to its screen, layer, size and transparency events, and creates the
 * button as a child of the row's transform. Those events, Update, and the IsHide and IsDisable
 * setters all lead into update_presentation. It sizes and places the button for the row's visual
 * style and copies hide, disable and transparency state onto it. A click goes to the open-browser
 * callback, or in timer mode to the child-component callback, and onAwake must run before any
 * other member because the button only exists after it.
 */
using System.Collections.Generic;

using UnityEngine;

public class syvelinGui3dEveRowBrowserProController
    : syvelinIGui3dEveRowBrowserProController
{
    /// <summary>
    /// The wrapped row owns the item, text and most state; this class adds the button on top and
    /// forwards hide and disable to it.
    /// </summary>
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }
    /// <summary>
    /// Null until onAwake creates it, so every method that touches the button depends on that call
    /// having run.
    /// </summary>
    syvelinIGui3dButtonProController _browser;
    /// <summary>
    /// Holds the last icon given to SetIcon, including null.
    /// </summary>
    private IconModel _browserIcon;
    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }
    /// <summary>
    /// Zero until onAwake stores the button's z offset of -0.001.
    /// </summary>
    float _zHeight; public float zHeight { get { return _zHeight; } }
    public bool isFeedbackBarVisible
    {
        get
        {
            return _baseItem.isFeedbackBarVisible;
        }
        set
        {
            _baseItem.isFeedbackBarVisible = value;
        }
    }
    public bool isArrowSubMenuVisible
    {
        get
        {
            return _baseItem.isArrowSubMenuVisible;
        }
        set
        {
            _baseItem.isArrowSubMenuVisible = value;
        }
    }

    private syvelinGui3dEveRowBrowserProEvent _onOpenBrowserCallback;
    public syvelinGui3dEveRowBrowserProEvent onOpenBrowserCallback
    {
        set
        {
            _onOpenBrowserCallback = value;
        }
        get
        {
            return _onOpenBrowserCallback;
        }
    }
    private syvelinGui3dEveRowChildComponentProEvent _onClickComponentCallback;
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback
    {
        get
        {
            return _onClickComponentCallback;
        }

        set
        {
            _onClickComponentCallback = value;
        }
    }
    private syvelinGui3dEveRowProEvent _onClickedCallback;
    public syvelinGui3dEveRowProEvent onClickedCallback
    {
        get
        {
            return _onClickedCallback;
        }

        set
        {
            _onClickedCallback = value;
        }
    }
    public void Update()
    {
        update_presentation();
    }
    bool _isHide;
    public bool IsHide
    {
        get
        {
            return _isHide;
        }

        set
        {
            // Assigning the current value again does nothing, so repeated sets do not trigger a
            // relayout.
            if (_isHide != value)
            {
                _isHide = value;
                // The base row is told first, so update_presentation sees its new state when it
                // syncs the button.
                _baseItem.IsHide = value;
                update_presentation();
            }
        }
    }
    bool _isDisable;
    public bool IsDisable
    {
        get
        {
            return _isDisable;
        }

        set
        {
            if (_isDisable != value)
            {
                _isDisable = value;
                _baseItem.IsDisable = value;
                update_presentation();
            }
        }
    }
    bool _isTimerMode = false;
    public bool isTimerMode
    {
        get
        {
            return _isTimerMode;
        }

        set
        {
            // Only stored: the change refreshes nothing and decides which event the button's next
            // click raises.
            _isTimerMode = value;
        }
    }
    public void onAwake(UnityEngine.MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        // These subscriptions make layout follow the row: screen and size changes relayout, a
        // layer change moves the button and a transparency change is mirrored onto it.
        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        // child			
        // Small negative z puts the button just in front of the row surface so it is not hidden
        // behind it.
        const float z = -0.001F;
        _browser = syvelin.Unity.Gui.System.CreateButton();
        // Parenting to the row makes the button's localPosition relative to the row, which
        // update_presentation relies on when placing it.
        _browser.item.gameObject.transform.parent = _baseItem.item.transform;
        _browser.item.gameObject.transform.localPosition = new Vector3(_browser.item.gameObject.transform.localPosition.x, _browser.item.gameObject.transform.localPosition.y, z);
        _browser.text.text = "";
        _browser.item.mesh.Update();
        // Added with +=, so this empty handler sits alongside any handler the button already has.
        _browser.onGfxStateCallback += delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        _browser.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            // The one button does two jobs: outside timer mode it asks the owner to open the
            // browser, passing this controller; in timer mode it raises the parameterless
            // child-component event. A null callback makes the click do nothing.
            if (_isTimerMode == false)
            {
                if (_onOpenBrowserCallback != null)
                {
                    _onOpenBrowserCallback(this);
                }
            }
            else
            {
                if (_onClickComponentCallback != null)
                {
                    _onClickComponentCallback();
                }
            }            
        };
        // Published so owners can read the depth the button sits at in front of the row.
        _zHeight = z;
    }
    public void onDestroy()
    {
        _baseItem.onDestroy();
    }
    void onScreenChanged(float w, float h)
    {
        update_presentation();
    }
    void onLayerChanged(GameObject oObj, int previousLayer)
    {
        // Only the button is reassigned here; it takes the layer of the object that raised the
        // event.
        _browser.item.layer = oObj.layer;
    }
    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }
    void onTransparencyChanged(float transparency)
    {
        // With disableFactor 0.5 and incoming transparency 0.2, a disabled button gets (1 - 0.2) *
        // (1 - 0.5) = 0.4, while an enabled one simply copies 0.2.
        if (_isDisable)
        {
            _browser.item.transparency = (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else
        {
            _browser.item.transparency = transparency;
        }
    }

    /// <summary>
    /// Central relayout for every size, screen, hide, disable or Update call; it reads the base
    /// row's current size and style each time and keeps no layout state of its own.
    /// </summary>
    private void update_presentation()
    {
        switch (item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    Vector3 size = _baseItem.item.size;
                    Vector3 localPosition = _browser.item.gameObject.transform.localPosition;
                    // Row style puts the button at the row's right and bottom edges: with a row 4
                    // wide and 1 high and a button 0.8 by 1, it lands at x = 4 - 0.8 = 3.2 and y =
                    // -0.5 + 0.5 = 0, keeping its existing z.
                    _browser.item.size = msUtility.CalculateComponentSize(size.x, 1);
                    _browser.item.gameObject.transform.localPosition =
                        new Vector3(size.x - _browser.item.size.x, -size.y / 2 + _browser.item.size.y / 2, localPosition.z);
                    _browser.item.mesh.scale = msUtility.CalculateScale(_browser.item.size, 0.75f);

                    // The text's left offset and the button width go to TextOverFlowScale with the
                    // row width, and the result is set before text.Update so the redraw uses it.
                    List<float> vList = new List<float>();
                    vList.Add(_baseItem.text.offset.x);
                    vList.Add(_browser.item.size.x);

                    _baseItem.overflowScale = msUtility.TextOverFlowScale(vList, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    Vector3 size = _baseItem.item.size;                    
                    Vector3 localPosition = _browser.item.gameObject.transform.localPosition;
                    // Icon style gives the button the row's whole size and sets x to 0, so y also
                    // works out to 0 because the heights are equal.
                    _browser.item.size = size;
                    _browser.item.mesh.scale = msUtility.CalculateScale(_browser.item.size, 0.75f);
                    _browser.item.mesh.Update();
                    _browser.item.gameObject.transform.localPosition = new Vector3(0, -size.y / 2 + _browser.item.size.y / 2, localPosition.z);

                }
                break;
            // Summary style, like any other unlisted style, leaves the button's size and position
            // as they were.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                break;
            default:
                break;
        }


        if (_isHide)
        {
            // The button mesh's isTrasparent flag is set from the hide flag on every pass, not
            // only when IsHide changes.
            _browser.item.mesh.isTrasparent = true;
        }
        else
        {
            _browser.item.mesh.isTrasparent = false;
        }

        if (_isDisable)
        {
            _browser.item.transparency = (1 - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
            // Disabling blocks input on the row and the button at once, and enabling restores
            // both.
            _baseItem.item.isInteractive = _browser.item.isInteractive = false;
        }
        else
        {
            _browser.item.transparency = _baseItem.item.transparency;
            _baseItem.item.isInteractive = _browser.item.isInteractive = true;
        }

        _baseItem.item.eVisualStyle = item.eVisualStyle;
        // The base row refreshes last, after the button and the style have been set.
        _baseItem.Update();
    }


    public void SetIcon(IconModel icon)
    {
        _browserIcon = icon;
        // A null icon is stored but leaves the button's current texture, offset and colour
        // untouched.
        if (icon == null)
        {

        }
        else
        {
            _browser.item.mesh.texture = _browserIcon.Icon;
            _browser.item.mesh.textureSize = _browserIcon.IconTextureSize;
            _browser.item.mesh.textureOffset = _browserIcon.IconTextureOffset;
            _browser.item.mesh.color = _browserIcon.IconTextureColor;

            // The mesh is rebuilt once, after all four texture properties are set.
            _browser.item.mesh.Update();
        }
    }
}

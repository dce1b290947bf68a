/*
 * Wraps a base row with a chart button and keeps the button's size, position, visibility and
 * transparency matched to the row. onAwake wakes the base row, subscribes to its screen, layer,
 * size and transparency events, sets its text anchor and texture size, and creates the button
 * under the row's transform. Those events, Update, and the IsHide and IsDisable setters all call
 * update_presentation, which lays the button out for the row's visual style. A click raises the
 * chart pop-up event, or in timer mode the child-component event, and onAwake must come first
 * because the button only exists after it.
 */
using System.Collections.Generic;

using UnityEngine;

public class syvelinGui3dEveRowChartProController
    : syvelinIGui3dEveRowChartProController
{
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinGui3dEveRowChartProEvent _onChartPopUpClick;
    public syvelinGui3dEveRowChartProEvent onChartPopUpClick
    {
        set
        {
            _onChartPopUpClick = value;
        }
        get
        {
            return _onChartPopUpClick;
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

    public syvelinGui3dEveRowProController baseItemRow { get { return _baseItem; } }

    public syvelinIGui3dItem item { get { return _baseItem.item; } }
    public syvelinIGui3dMeshText text { get { return _baseItem.text; } }

    /// <summary>
    /// Created in onAwake and parented to the row; null before that.
    /// </summary>
    syvelinIGui3dButtonProController _chartButton;

    /// <summary>
    /// Stays zero until onAwake stores -0.001.
    /// </summary>
    float _zHeight; public float zHeight { get { return _zHeight; } }

    /// <summary>
    /// The last icon passed to SetIcon, null included.
    /// </summary>
    private IconModel _chartIcon;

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
            // Unchanged values are ignored; a real change goes to the base row first, then the
            // button is resynced.
            if (_isHide != value)
            {
                _isHide = value;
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
            // Only stored: it selects which event the next button click raises and does not
            // relayout.
            _isTimerMode = value;
        }
    }

    public void onAwake(UnityEngine.MonoBehaviour behaviour)
    {
        _baseItem.onAwake(behaviour);

        _baseItem.item.onScreenChangedCallback += onScreenChanged;
        _baseItem.item.onLayerChangedCallback += onLayerChanged;
        _baseItem.item.onSizeChangedCallback += onSizeChanged;
        _baseItem.item.onTransparencyCallback += onTransparencyChanged;

        // A middle-left text anchor and a texture size of (1, 2) are set once on the base row at
        // wake-up.
        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        _baseItem.item.mesh.textureSize = new Vector2(1f, 2f);

        const float z = -0.001F;
        _chartButton = syvelin.Unity.Gui.System.CreateButton();
        _chartButton.item.gameObject.transform.parent = _baseItem.item.transform;
        _chartButton.text.text = "";

        // Assigned with =, so this empty handler replaces whatever the new button had for that
        // event.
        _chartButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        _chartButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            // Outside timer mode the click raises onChartPopUpClick with this controller; in timer
            // mode it raises the parameterless component event. Either way, a null handler means
            // nothing happens.
            if (_isTimerMode == false)
            {
                if (_onChartPopUpClick != null)
                {
                    _onChartPopUpClick(this);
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
        // Both the button and the base row take the layer of the object that raised the event.
        _chartButton.item.layer = _baseItem.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
        {
            // A disabled row mirrors into the button as (1 - t) * (1 - disableFactor); for t = 0.2
            // and a factor of 0.5 that gives 0.4.
            _chartButton.item.transparency = (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else
        {
            _chartButton.item.transparency = transparency;
        }
    }

    private void update_presentation()
    {
        // The style is read fresh from the base row on every pass, so a style change applies at
        // the next Update or event.
        syvelinGui3dItem.EVisualStyle vstyle = _baseItem.item.eVisualStyle;

        switch (vstyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    Vector3 size = _baseItem.item.size;
                    _chartButton.item.size = msUtility.CalculateComponentSize(size.x, 1);
                    // Row style pins the button to the row's right and bottom edges at a fixed z
                    // of -0.001; a row 4 wide and 1 high with a 0.8 by 1 button puts it at (3.2,
                    // 0).
                    _chartButton.item.gameObject.transform.localPosition =
                        new Vector3(size.x - _chartButton.item.size.x, -size.y / 2 + _chartButton.item.size.y / 2, -0.001f);
                    _chartButton.item.mesh.scale = msUtility.CalculateScale(_chartButton.item.size, 0.75f);

                    _chartButton.item.mesh.Update();

                    List<float> vList = new List<float>();
                    vList.Add(_baseItem.text.offset.x);
                    vList.Add(_chartButton.item.size.x);

                    // The result is computed from the text offset and button width against the row
                    // width, and is set before text.Update so the redraw uses it.
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(vList, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    Vector3 size = _baseItem.item.size;

                    // Icon style makes the button as large as the row, so both centring terms come
                    // out as 0 and the button sits at the row's origin.
                    _chartButton.item.size = size;
                    _chartButton.item.gameObject.transform.localPosition = new Vector3((size.x - _chartButton.item.size.x) / 2, -(size.y - _chartButton.item.size.y) / 2, -0.001f);
                    _chartButton.item.mesh.scale = msUtility.CalculateScale(_chartButton.item.size, 0.75f);

                    _chartButton.item.mesh.Update();
                }
                break;
            // Summary style leaves the button where the last layout put it.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                break;
        }
        
     

        if (_isHide)
        {
            _chartButton.item.mesh.isTrasparent = true;
        }
        else
        {
            _chartButton.item.mesh.isTrasparent = false;
        }

        if (_isDisable)
        {
            _chartButton.item.transparency = (1 - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
            // The row and the button lose or regain input together.
            _baseItem.item.isInteractive = _chartButton.item.isInteractive = false;
        }
        else
        {
            _chartButton.item.transparency = _baseItem.item.transparency;
            _baseItem.item.isInteractive = _chartButton.item.isInteractive = true;
        }
    }

    public void SetIcon(IconModel icon)
    {
        _chartIcon = icon;
        // A null icon is remembered, but the button keeps its current look.
        if (icon == null)
        {

        }
        else
        {
            _chartButton.item.mesh.texture = _chartIcon.Icon;
            _chartButton.item.mesh.textureSize = _chartIcon.IconTextureSize;
            _chartButton.item.mesh.textureOffset = _chartIcon.IconTextureOffset;
            _chartButton.item.mesh.color = _chartIcon.IconTextureColor;

            _chartButton.item.mesh.Update();

        }
    }
}

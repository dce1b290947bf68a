/*
 * Places a date-picker button on a base row and keeps it sized, positioned, shown and faded to
 * match. onAwake wakes the row, subscribes to its screen, layer, size and transparency events,
 * fixes the row's text anchor and texture size, and creates the button as a child of the row. Each
 * of those events, plus Update and the IsHide and IsDisable setters, lands in update_presentation,
 * which lays the button out for the row's visual style. A click raises the date-picker pop-up
 * event, or the child-component event in timer mode, and nothing here works before onAwake has
 * created the button.
 */
using System.Collections.Generic;

using UnityEngine;

public class syvelinGui3dEveRowDatePickerProController
    : syvelinIGui3dEveRowDatePickerProController
{
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinGui3dEveRowDatePickerProEvent _onDatePickerPopUpClick;
    public syvelinGui3dEveRowDatePickerProEvent onDatePickerPopUpClick
    {
        set
        {
            _onDatePickerPopUpClick = value;
        }
        get
        {
            return _onDatePickerPopUpClick;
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
    /// Null until onAwake creates it; parented to the row, so its local position is in row space.
    /// </summary>
    syvelinIGui3dButtonProController _datePickerButton;



    /// <summary>
    /// Zero before onAwake, -0.001 after it.
    /// </summary>
    float _zHeight; public float zHeight { get { return _zHeight; } }

    /// <summary>
    /// Whatever SetIcon last received, null included.
    /// </summary>
    private IconModel _weekTimerCalendarIcon;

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
            // Assigning the current value does nothing; otherwise the base row is updated before
            // the button is resynced.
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
            // Follows the same pattern as IsHide: only a real change reaches the base row and
            // triggers a relayout.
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
            // Only stored: it decides which event the next click raises and does not relayout.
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

        _baseItem.text.anchor = TextAnchor.MiddleLeft;
        // Set once at wake-up on the base row's mesh; update_presentation never changes it.
        _baseItem.item.mesh.textureSize = new Vector2(1f, 2f);

        const float z = -0.001F;
        _datePickerButton = syvelin.Unity.Gui.System.CreateButton();
        _datePickerButton.item.gameObject.transform.parent = _baseItem.item.transform;
        _datePickerButton.text.text = "";

        // Uses =, so this empty handler replaces any earlier handler for that event on the button.
        _datePickerButton.onGfxStateCallback = delegate (syvelinIGui3dButtonProController sender, syvelinGui3dButtonProController.EGfxState eState)
        {
        };
        _datePickerButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            // Outside timer mode the click passes this controller to onDatePickerPopUpClick; in
            // timer mode it raises the parameterless component event. A null handler makes the
            // click do nothing.
            if (_isTimerMode == false)
            {
                if (_onDatePickerPopUpClick != null)
                {
                    _onDatePickerPopUpClick(this);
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
        // The button and the row both follow the layer of the sending object.
        _datePickerButton.item.layer = _baseItem.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        if (_isDisable)
        {
            // When disabled the value is (1 - t) * (1 - disableFactor), so t = 0.2 and a factor of
            // 0.5 give 0.4; when enabled the button copies t.
            _datePickerButton.item.transparency = (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else
        {
            _datePickerButton.item.transparency = transparency;
        }
    }

    private void update_presentation()
    {
        // Size and style are captured once at the top and shared by all branches.
        Vector3 size = _baseItem.item.size;
        syvelinGui3dItem.EVisualStyle vstyle = _baseItem.item.eVisualStyle;

        switch (vstyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    _datePickerButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    // Row style anchors the button at the row's right and bottom edges: a row 4 by
                    // 1 with a 0.8 by 1 button puts it at (3.2, 0, -0.001).
                    _datePickerButton.item.gameObject.transform.localPosition =
                        new Vector3(size.x - _datePickerButton.item.size.x, -size.y / 2 + _datePickerButton.item.size.y / 2, -0.001f);
                    _datePickerButton.item.mesh.scale = msUtility.CalculateScale(_datePickerButton.item.size, 0.75f);

                    _datePickerButton.item.mesh.Update();

                    List<float> vList = new List<float>();
                    vList.Add(_baseItem.text.offset.x);
                    vList.Add(_datePickerButton.item.size.x);

                    // The scale is computed from the text offset and button width against the row
                    // width, and is set before text.Update so the label redraw uses it.
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(vList, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    // Icon style sizes the button to the whole row, so both centring terms are 0.
                    // It also resets the mesh scale to one instead of the 0.75-based scale the
                    // other styles use.
                    _datePickerButton.item.size = size;
                    _datePickerButton.item.gameObject.transform.localPosition = new Vector3((_baseItem.item.size.x - _datePickerButton.item.size.x) / 2, -(_baseItem.item.size.y - _datePickerButton.item.size.y) / 2, -0.001f);
                    _datePickerButton.item.mesh.scale = Vector3.one;
                    _datePickerButton.item.mesh.Update();
                }
                break;
            // Summary style repeats the row-style layout and overflow steps, so here the button
            // stays at the right edge too.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                {
                    _datePickerButton.item.size = msUtility.CalculateComponentSize(_baseItem.item.size.x, 1);
                    _datePickerButton.item.gameObject.transform.localPosition =
                        new Vector3(size.x - _datePickerButton.item.size.x, -size.y / 2 + _datePickerButton.item.size.y / 2, -0.001f);
                    _datePickerButton.item.mesh.scale = msUtility.CalculateScale(_datePickerButton.item.size, 0.75f);

                    _datePickerButton.item.mesh.Update();

                    List<float> vList = new List<float>();
                    vList.Add(_baseItem.text.offset.x);
                    vList.Add(_datePickerButton.item.size.x);

                    _baseItem.overflowScale = msUtility.TextOverFlowScale(vList, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;

        }
     

        if (_isHide)
        {
            // The mesh's isTrasparent flag follows the hide flag on every relayout, not only when
            // IsHide changes.
            _datePickerButton.item.mesh.isTrasparent = true;
        }
        else
        {
            _datePickerButton.item.mesh.isTrasparent = false;
        }

        if (_isDisable)
        {
            _datePickerButton.item.transparency = (1 - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
            // The row and the button are made interactive or not together.
            _baseItem.item.isInteractive = _datePickerButton.item.isInteractive = false;
        }
        else
        {
            _datePickerButton.item.transparency = _baseItem.item.transparency;
            _baseItem.item.isInteractive = _datePickerButton.item.isInteractive = true;
        }
    }

    

    public void SetIcon(IconModel icon)
    {
        _weekTimerCalendarIcon = icon;
        // Null is stored, but the button's texture, offset and colour stay as they were.
        if (icon == null)
        {

        }
        else
        {
            _datePickerButton.item.mesh.texture = _weekTimerCalendarIcon.Icon;
            _datePickerButton.item.mesh.textureSize = _weekTimerCalendarIcon.IconTextureSize;
            _datePickerButton.item.mesh.textureOffset = _weekTimerCalendarIcon.IconTextureOffset;
            _datePickerButton.item.mesh.color = _weekTimerCalendarIcon.IconTextureColor;

            // The mesh is rebuilt once, after all the texture properties are set.
            _datePickerButton.item.mesh.Update();
        }
    }
}

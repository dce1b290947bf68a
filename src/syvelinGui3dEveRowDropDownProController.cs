/*
 * Builds a drop-down row from a composed base row plus a child button that shows the chosen entry.
 * onAwake must run first: it wakes the base row, subscribes to its screen, layer, size and
 * transparency events, and creates the button under the row's transform. Those events and the
 * IsHide and IsDisable setters all lead to update_presentation, which lays the button out by the
 * row's visual style and applies the hide and disable state. A button click is routed by
 * isTimerMode to one of two callbacks.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Row with a drop-down button that shows the chosen entry; a click requests the list pop-up, or
/// in timer mode raises the generic child-component click.
/// </summary>
public class syvelinGui3dEveRowDropDownProController
    : syvelinIGui3dEveRowDropDownProController
{
    /// <summary>
    /// Composed rather than inherited; item and text below just expose its parts.
    /// </summary>
    syvelinGui3dEveRowProController _baseItem = new syvelinGui3dEveRowProController();
    private syvelinGui3dEveRowDropDownProEvent _onDropDownPopUpClick;
    public syvelinGui3dEveRowDropDownProEvent onDropDownPopUpClick
    {
        set
        {
            _onDropDownPopUpClick = value;
        }
        get
        {
            return _onDropDownPopUpClick;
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
    /// Null until onAwake creates it, so Update, SetValue and changes to IsHide or IsDisable need
    /// onAwake to have run.
    /// </summary>
    syvelinIGui3dButtonProController _dropDownButton;

    float _zHeight; public float zHeight { get { return _zHeight; } }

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
            // Only a real change is forwarded to the base row and triggers a relayout; setting the
            // same value again does nothing.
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
            // Only changes where the next click goes; no relayout is done.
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

        // Label is left-anchored so it grows away from the button on the right.
        _baseItem.text.anchor = TextAnchor.MiddleLeft;

        // Stored as _zHeight and used as the button's local z in every layout.
        const float z = -0.001F;
        _dropDownButton = syvelin.Unity.Gui.System.CreateButton();
        // Parented to the row so it moves with it; its label stays empty until SetValue.
        _dropDownButton.item.gameObject.transform.parent = _baseItem.item.transform;
        _dropDownButton.text.text = "";

        _dropDownButton.onClickedCallback += delegate (syvelinIGui3dButtonProController sender)
        {
            // With timer mode off the click raises onDropDownPopUpClick with this row; with it on,
            // onClickComponentCallback runs with no arguments. An unset callback is skipped.
            if (_isTimerMode == false)
            {
                if (_onDropDownPopUpClick != null)
                {
                    _onDropDownPopUpClick(this);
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
        // Both the row item and the button take the layer of the object reported by the event.
        _dropDownButton.item.layer = _baseItem.item.layer = oObj.layer;
    }

    void onSizeChanged(syvelinIGui3dItem oObj, Vector3 newSize, Vector3 previousSize)
    {
        update_presentation();
    }

    void onTransparencyChanged(float transparency)
    {
        // Uses the transparency passed by the event. For example, 0.2 with a disableFactor of 0.5
        // gives a disabled button (1 - 0.2) * (1 - 0.5) = 0.4, and an enabled one 0.2.
        if (_isDisable)
        {
            _dropDownButton.item.transparency = (1 - transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
        }
        else
        {
            _dropDownButton.item.transparency = transparency;
        }
    }

    /// <summary>
    /// Layout follows the base row's own visual style; summary style keeps the last button
    /// position.
    /// </summary>
    private void update_presentation()
    {
        Vector3 size = _baseItem.item.size;

        switch (_baseItem.item.eVisualStyle)
        {
            case syvelinGui3dItem.EVisualStyle.RowStyle:
                {
                    // For example, a 10 by 2 row and a 3 by 1 button put the button at (7, -0.5,
                    // -0.001), with its right edge at the row's width.
                    _dropDownButton.item.size = msUtility.CalculateComponentSize(size.x, 1);
                    _dropDownButton.item.gameObject.transform.localPosition =
                        new Vector3(size.x - _dropDownButton.item.size.x, -size.y / 2 + _dropDownButton.item.size.y / 2, _zHeight);
                    _dropDownButton.item.mesh.Update();

                    // The button's width is taken off the label's share of the row.
                    List<float> vList = new List<float>();
                    vList.Add(_baseItem.text.offset.x);
                    vList.Add(_dropDownButton.item.size.x);

                    // The text offset and the button width go in as a list against the row width,
                    // and the label is redrawn with the resulting scale.
                    _baseItem.overflowScale = msUtility.TextOverFlowScale(vList, _baseItem.item.size.x);
                    _baseItem.text.Update();
                }
                break;
            case syvelinGui3dItem.EVisualStyle.IconStyle:
                {
                    // In icon style the button fills the row.
                    _dropDownButton.item.size = size;
                    _dropDownButton.item.gameObject.transform.localPosition = new Vector3(0, 0, _zHeight);
                    _dropDownButton.item.mesh.Update();
                }
                break;
            // Neither this style nor any style without a case touches the button's size.
            case syvelinGui3dItem.EVisualStyle.SummaryStyle:
                break;
        }

        // A hidden row makes the button mesh transparent; unhiding clears it on the next layout.
        _dropDownButton.item.mesh.isTrasparent = _isHide;

        // Disabling blocks input on row and button together and dims the button from the row's
        // transparency.
        if (_isDisable)
        {
            _dropDownButton.item.transparency = (1 - _baseItem.item.transparency) * (1 - syvelin.Unity.Gui.System.skin.disableFactor);
            _baseItem.item.isInteractive = _dropDownButton.item.isInteractive = false;
        }
        else
        {
            _dropDownButton.item.transparency = _baseItem.item.transparency;
            _baseItem.item.isInteractive = _dropDownButton.item.isInteractive = true;
        }
    }

    /// <summary>
    /// Shows the chosen entry on the button.
    /// </summary>
    public void SetValue(string value)
    {
        // Needs onAwake to have run; only the button text is redrawn, and no relayout follows.
        _dropDownButton.text.text = value;
        _dropDownButton.text.Update();
    }
}

/*
 * Shows the RGBLight node's colour on its row and writes back the colour the user picks. Between
 * the node's ColorByte and the row's Color32 the channels are copied one by one in both
 * directions. Values flow through onValueChangeCallback: a Model change is dispatched through the
 * Eve client, and a Controller change repaints the row. Destroy detaches the node and row handlers
 * and clears the references, so any event after it is dropped by isValid.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using syvelin.Unity;
using UnityEngine;

/// <summary>
/// Binds an RGBLight node to its row on the map: the row shows the light's colour, and the colour
/// the user picks is written.
/// </summary>
[msMVController(typeof (RGBLight))]
public class rgbLightMVController : IBaseMVController
{
    RGBLight _rgbLightNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowRGBProController _rgbLightGfx;
    public RGBLight RgbLightNode { get { return _rgbLightNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowRGBProController RgbLightGfx { get { return _rgbLightGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _rgbLightGfx; } }

    public string referenceID
    {
        get { return _rgbLightNode == null ? "-1" : _rgbLightNode.reference; }
    }

    public Base nodeBase
    {
        get { return _rgbLightNode; }
    }

    public rgbLightMVController(RGBLight rgbLightNode, IEveClientController eve, syvelinIGui3dEveRowRGBProController rgbLightGfx, ResourcesManager resources, Icon icon, bool isMapStyle)
    {
        _rgbLightNode = rgbLightNode;
        _eve = eve;
        _rgbLightGfx = rgbLightGfx;

        if (_rgbLightNode != null && _rgbLightGfx != null)
        {
            // Channels are copied one to one. For example, a node value of 255,128,0,255 becomes
            // Color32(255,128,0,255) on the row.
            _rgbLightGfx.color = new Color32(_rgbLightNode.value.r, _rgbLightNode.value.g, _rgbLightNode.value.b, _rgbLightNode.value.a);
            _rgbLightNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _rgbLightNode.onValueChangeCallback += onValueChangeCallback;
            _rgbLightGfx.onValueChangedCallback += onColorPicked;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _rgbLightNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_rgbLightNode != null)
        {
            _rgbLightNode.onValueChangeCallback -= onValueChangeCallback;
            _rgbLightNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_rgbLightGfx != null)
        {
            _rgbLightGfx.onValueChangedCallback -= onColorPicked;
        }
        _eve = null;
        _rgbLightNode = null;
        _rgbLightGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_rgbLightGfx != null)
        {
            _rgbLightGfx.Update();
        }
    }

    /// <summary>
    /// Attached only when node and row both exist, so there is no null check here.
    /// </summary>
    void onGuiBehaviourChangeCallback(Base sender)
    {
        _rgbLightGfx.IsHide = sender.isHide;
        _rgbLightGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        // Model and Controller are the only changers acted on; others do nothing.
        switch (eChanger)
        {
            case EChanger.Model:
                // Value changed locally so dispatch the change
                _eve.DispatchNodeValue(sender);
                break;
            case EChanger.Controller:
                // Value changed by scene update
                _rgbLightGfx.color = new Color32(_rgbLightNode.value.r, _rgbLightNode.value.g, _rgbLightNode.value.b, _rgbLightNode.value.a);
                break;
        }
    }

    // The picked colour is written.
    void onColorPicked(syvelinIGui3dEveRowRGBProController sender)
    {
        if (!isValid())
        {
            return;
        }
        // The row's Color32 is turned back into a ColorByte channel by channel. Nothing is sent
        // from here; dispatching waits for a Model change in onValueChangeCallback.
        _rgbLightNode.SetValue(new ColorByte(sender.color.r, sender.color.g, sender.color.b, sender.color.a));
    }

    bool isValid()
    {
        // All three references must be present. Destroy nulls them, so this turns false for good.
        return _rgbLightGfx != null && _eve != null && _rgbLightNode != null;
    }
}

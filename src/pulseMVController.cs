/*
 * Seeds the row with the node's value, then attaches to the node's behaviour and value events and
 * to the row's press event. A press writes 1 to the node. A value change reported as Model is
 * dispatched through the Eve client, and one reported as Controller is copied back into the row.
 * Destroy detaches all three handlers and clears the references, so isValid fails afterwards.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Pulse node to its row on the map; a press on the row writes 1.
/// </summary>
[msMVController(typeof (Pulse))]
public class pulseMVController : IBaseMVController
{
    Pulse _pulseNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowPulseProController _pulseGfx;
    public Pulse PulseNode { get { return _pulseNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowPulseProController PulseGfx { get { return _pulseGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _pulseGfx; } }

    public string referenceID
    {
        get { return _pulseNode == null ? "-1" : _pulseNode.reference; }
    }

    public Base nodeBase
    {
        get { return _pulseNode; }
    }

    public pulseMVController(Pulse pulseNode, IEveClientController eve, syvelinIGui3dEveRowPulseProController pulseGfx)
    {
        _pulseNode = pulseNode;
        _eve = eve;
        _pulseGfx = pulseGfx;

        if (_pulseNode != null && _pulseGfx != null)
        {
            // The value is copied before any handler is attached, so the row starts in step with
            // the node even if no change ever arrives.
            _pulseGfx.value = _pulseNode.value;
            _pulseNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _pulseNode.onValueChangeCallback += onValueChangeCallback;
            _pulseGfx.onPressedCallback += onPressed;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _pulseNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_pulseNode != null)
        {
            _pulseNode.onValueChangeCallback -= onValueChangeCallback;
            _pulseNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_pulseGfx != null)
        {
            _pulseGfx.onPressedCallback -= onPressed;
        }
        _eve = null;
        _pulseNode = null;
        _pulseGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_pulseGfx != null)
        {
            _pulseGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _pulseGfx.IsHide = sender.isHide;
        _pulseGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        // Changers other than Model and Controller are ignored.
        switch (eChanger)
        {
            case EChanger.Model:
                // Value changed locally so dispatch the change
                _eve.DispatchNodeValue(sender);
                break;
            case EChanger.Controller:
                // Value changed by scene update
                _pulseGfx.value = _pulseNode.value;
                break;
        }
    }

    // A press sends the pulse.
    void onPressed(syvelinIGui3dEveRowPressProController sender)
    {
        if (!isValid())
        {
            return;
        }
        // Nothing is sent from here. Dispatching happens only when onValueChangeCallback sees a
        // Model change.
        _pulseNode.SetValue(1);
    }

    bool isValid()
    {
        // All three references must be set. After Destroy this is false, so a late event returns
        // without touching anything.
        return _pulseGfx != null && _eve != null && _pulseNode != null;
    }
}

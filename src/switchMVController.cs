/*
 * Ties a Switch node's byte value to an on/off row. The row starts from whether the node's value
 * equals 1, and changes tagged Controller recompute that. Changes tagged Model are dispatched
 * through the Eve client controller, and flipping the row writes back through SetValue. Destroy
 * detaches the three handlers and clears the references.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Switch node to its row on the map: value 1 is on, and the row's toggle writes 1 or 0.
/// </summary>
[msMVController(typeof (Switch))]
public class switchMVController : IBaseMVController
{
    Switch _switchNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowSwitchProController _switchGfx;
    public Switch SwitchNode { get { return _switchNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowSwitchProController SwitchGfx { get { return _switchGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _switchGfx; } }

    public string referenceID
    {
        // Gives "-1" when no node is held.
        get { return _switchNode == null ? "-1" : _switchNode.reference; }
    }

    public Base nodeBase
    {
        get { return _switchNode; }
    }

    public switchMVController(Switch switchNode, IEveClientController eve, syvelinIGui3dEveRowSwitchProController switchGfx)
    {
        _switchNode = switchNode;
        _eve = eve;
        _switchGfx = switchGfx;

        if (_switchNode != null && _switchGfx != null)
        {
            // Only exactly 1 counts as on, so node values of 0 and 2 both show the row off. This
            // is set before onToggle is attached, so it is not written back.
            _switchGfx.isOn = _switchNode.value == 1;
            _switchNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _switchNode.onValueChangeCallback += onValueChangeCallback;
            _switchGfx.onValueChangedCallback += onToggle;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _switchNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_switchNode != null)
        {
            // Detached before the fields are nulled, because onGuiBehaviourChangeCallback reads
            // _switchGfx without a check.
            _switchNode.onValueChangeCallback -= onValueChangeCallback;
            _switchNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_switchGfx != null)
        {
            _switchGfx.onValueChangedCallback -= onToggle;
        }
        _eve = null;
        _switchNode = null;
        _switchGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_switchGfx != null)
        {
            _switchGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _switchGfx.IsHide = sender.isHide;
        _switchGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        // Model changes go out through eve, Controller changes re-derive isOn, and any other
        // EChanger does nothing.
        switch (eChanger)
        {
            case EChanger.Model:
                // Value changed locally so dispatch the change
                _eve.DispatchNodeValue(sender);
                break;
            case EChanger.Controller:
                // Value changed by scene update
                _switchGfx.isOn = _switchNode.value == 1;
                break;
        }
    }

    // The user's toggle writes the new state.
    void onToggle(syvelinIGui3dEveRowToggleProController sender)
    {
        if (!isValid())
        {
            return;
        }
        // Collapses the row state to 1 or 0: a node that held 2 shows off, and toggling it on
        // writes 1, not 2.
        _switchNode.SetValue(sender.isOn ? (byte)1 : (byte)0);
    }

    bool isValid()
    {
        // Requires all three references, so it is false after Destroy or with a null eve.
        return _switchGfx != null && _eve != null && _switchNode != null;
    }
}

/*
 * Synchronizes a Thermostat node with a tuner row. The row is seeded through its SetValue. Node
 * changes tagged Model are dispatched through the Eve client controller, while those tagged
 * Controller re-seed the row, and a number changed on the row is passed to Thermostat.SetValue.
 * Destroy detaches all three handlers before dropping the references.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Thermostat node to its tuner row on the map; the row's new set point is written.
/// </summary>
[msMVController(typeof (Thermostat))]
public class thermostatMVController : IBaseMVController
{
    Thermostat _thermostatNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowTunerProController _thermostatGfx;
    public Thermostat ThermostatNode { get { return _thermostatNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowTunerProController ThermostatGfx { get { return _thermostatGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _thermostatGfx; } }

    public string referenceID
    {
        // Yields "-1" when no node is held, for instance after Destroy.
        get { return _thermostatNode == null ? "-1" : _thermostatNode.reference; }
    }

    public Base nodeBase
    {
        get { return _thermostatNode; }
    }

    public thermostatMVController(Thermostat thermostatNode, IEveClientController eve, syvelinIGui3dEveRowTunerProController thermostatGfx)
    {
        _thermostatNode = thermostatNode;
        _eve = eve;
        _thermostatGfx = thermostatGfx;

        // A missing node or row leaves every handler unattached; a missing eve attaches them, but
        // isValid keeps the value handlers idle.
        if (_thermostatNode != null && _thermostatGfx != null)
        {
            // Seeded before onNumberChanged is attached, so the initial set point is not written
            // back to the node.
            _thermostatGfx.SetValue(_thermostatNode.value);
            _thermostatNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _thermostatNode.onValueChangeCallback += onValueChangeCallback;
            _thermostatGfx.onValueChangedCallback += onNumberChanged;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _thermostatNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_thermostatNode != null)
        {
            // Order matters here: onGuiBehaviourChangeCallback uses _thermostatGfx unchecked, so
            // it is detached before the field is nulled.
            _thermostatNode.onValueChangeCallback -= onValueChangeCallback;
            _thermostatNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_thermostatGfx != null)
        {
            _thermostatGfx.onValueChangedCallback -= onNumberChanged;
        }
        _eve = null;
        _thermostatNode = null;
        _thermostatGfx = null;
    }

    public void UpdatePresentation()
    {
        // Nothing happens after Destroy.
        if (_thermostatGfx != null)
        {
            _thermostatGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _thermostatGfx.IsHide = sender.isHide;
        _thermostatGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        // Only Model changes reach the Eve client; Controller changes stay local and refresh the
        // row, and other EChanger values fall through.
        switch (eChanger)
        {
            case EChanger.Model:
                // Value changed locally so dispatch the change
                _eve.DispatchNodeValue(sender);
                break;
            case EChanger.Controller:
                // Value changed by scene update
                _thermostatGfx.SetValue(_thermostatNode.value);
                break;
        }
    }

    // The row's new number is written.
    void onNumberChanged(syvelinIGui3dEveRowNumberProController sender)
    {
        if (!isValid())
        {
            return;
        }
        // The value is not clamped or rounded here before Thermostat.SetValue.
        _thermostatNode.SetValue(sender.value);
    }

    bool isValid()
    {
        // Stays false for the controller's whole life if eve was null when it was built.
        return _thermostatGfx != null && _eve != null && _thermostatNode != null;
    }
}

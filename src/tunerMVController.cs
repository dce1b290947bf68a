/*
 * Connects a Tuner node and its tuner row. After seeding the row with the node's value, it relays
 * changes tagged Model to the Eve client controller and copies those tagged Controller into the
 * row with SetValue. Row edits are written back with Tuner.SetValue. Destroy reverses the wiring
 * and nulls the fields.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Tuner node to its row on the map; the row's new number is written.
/// </summary>
[msMVController(typeof (Tuner))]
public class tunerMVController : IBaseMVController
{
    Tuner _tunerNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowTunerProController _tunerGfx;
    public Tuner TunerNode { get { return _tunerNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowTunerProController TunerGfx { get { return _tunerGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _tunerGfx; } }

    public string referenceID
    {
        // Returns "-1" in place of a reference when the node is gone.
        get { return _tunerNode == null ? "-1" : _tunerNode.reference; }
    }

    public Base nodeBase
    {
        get { return _tunerNode; }
    }

    public tunerMVController(Tuner tunerNode, IEveClientController eve, syvelinIGui3dEveRowTunerProController tunerGfx)
    {
        _tunerNode = tunerNode;
        _eve = eve;
        _tunerGfx = tunerGfx;

        if (_tunerNode != null && _tunerGfx != null)
        {
            // Runs before onNumberChanged is subscribed, so the seed value never reaches that
            // handler.
            _tunerGfx.SetValue(_tunerNode.value);
            _tunerNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _tunerNode.onValueChangeCallback += onValueChangeCallback;
            _tunerGfx.onValueChangedCallback += onNumberChanged;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _tunerNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_tunerNode != null)
        {
            // Detaching first matters because onGuiBehaviourChangeCallback dereferences _tunerGfx
            // without checking it.
            _tunerNode.onValueChangeCallback -= onValueChangeCallback;
            _tunerNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_tunerGfx != null)
        {
            _tunerGfx.onValueChangedCallback -= onNumberChanged;
        }
        _eve = null;
        _tunerNode = null;
        _tunerGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_tunerGfx != null)
        {
            _tunerGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _tunerGfx.IsHide = sender.isHide;
        _tunerGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        // A change tagged Model is dispatched, one tagged Controller updates the row, and anything
        // else is dropped.
        switch (eChanger)
        {
            case EChanger.Model:
                // Value changed locally so dispatch the change
                _eve.DispatchNodeValue(sender);
                break;
            case EChanger.Controller:
                // Value changed by scene update
                _tunerGfx.SetValue(_tunerNode.value);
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
        // The row's number is passed on as it is; no range check happens here.
        _tunerNode.SetValue(sender.value);
    }

    bool isValid()
    {
        // False once Destroy has run, and for good if eve was null at construction.
        return _tunerGfx != null && _eve != null && _tunerNode != null;
    }
}

/*
 * Links a Scenario node to its row in both directions. The row is first seeded with the node's
 * value and then listens for presses. A press writes 1 to the node. When the node reports a Model
 * change, the Eve client dispatches it, and a Controller change refreshes the row's value. Hide
 * and disable state follow the node. Destroy detaches the handlers and clears the references,
 * after which isValid fails and each callback returns early.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Scenario node to its row on the map; a press on the row writes 1, which starts the
/// scenario.
/// </summary>
[msMVController(typeof (Scenario))]
public class scenarioMVController : IBaseMVController
{
    Scenario _scenarioNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowScenarioProController _scenarioGfx;
    public Scenario ScenarioNode { get { return _scenarioNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowScenarioProController ScenarioGfx { get { return _scenarioGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _scenarioGfx; } }

    public string referenceID
    {
        get { return _scenarioNode == null ? "-1" : _scenarioNode.reference; }
    }

    public Base nodeBase
    {
        get { return _scenarioNode; }
    }

    public scenarioMVController(Scenario scenarioNode, IEveClientController eve, syvelinIGui3dEveRowScenarioProController scenarioGfx)
    {
        _scenarioNode = scenarioNode;
        _eve = eve;
        _scenarioGfx = scenarioGfx;

        if (_scenarioNode != null && _scenarioGfx != null)
        {
            // The row gets the node's current value before any handler is attached.
            _scenarioGfx.value = _scenarioNode.value;
            _scenarioNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _scenarioNode.onValueChangeCallback += onValueChangeCallback;
            _scenarioGfx.onPressedCallback += onPressed;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _scenarioNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_scenarioNode != null)
        {
            _scenarioNode.onValueChangeCallback -= onValueChangeCallback;
            _scenarioNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_scenarioGfx != null)
        {
            _scenarioGfx.onPressedCallback -= onPressed;
        }
        _eve = null;
        _scenarioNode = null;
        _scenarioGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_scenarioGfx != null)
        {
            _scenarioGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        // No null check here. This handler is attached only when node and row are both present,
        // and Destroy detaches it.
        _scenarioGfx.IsHide = sender.isHide;
        _scenarioGfx.IsDisable = sender.isDisable;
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
                _scenarioGfx.value = _scenarioNode.value;
                break;
        }
    }

    // A press starts the scenario.
    void onPressed(syvelinIGui3dEveRowPressProController sender)
    {
        if (!isValid())
        {
            return;
        }
        // Writes the node only. Sending to the server waits for onValueChangeCallback to see a
        // Model change.
        _scenarioNode.SetValue(1);
    }

    bool isValid()
    {
        // Fails when any reference is null, as after Destroy or when the constructor received a
        // null.
        return _scenarioGfx != null && _eve != null && _scenarioNode != null;
    }
}

/*
 * Seeds the row with the node's value, then attaches handlers. A press writes 1 to the node. The
 * node's value changes come back through onValueChangeCallback: a Model change goes out through
 * the Eve client, and a Controller change refreshes the row. Hide and disable follow the node
 * through onGuiBehaviourChangeCallback. Destroy must run before the node or row is dropped. It
 * detaches every handler it attached and nulls the references, after which each handler returns
 * early.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using syvelin.Unity;

/// <summary>
/// Binds a RemoteScenario node to its row on the map; a press on the row writes 1, which starts the
/// scenario.
/// </summary>
[msMVController(typeof (RemoteScenario))]
public class remoteScenarioMVController : IBaseMVController
{
    RemoteScenario _remoteScenarioNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowRemoteScenarioProController _remoteScenarioGfx;
    public RemoteScenario RemoteScenarioNode { get { return _remoteScenarioNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowRemoteScenarioProController RemoteScenarioGfx { get { return _remoteScenarioGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _remoteScenarioGfx; } }

    public string referenceID
    {
        get { return _remoteScenarioNode == null ? "-1" : _remoteScenarioNode.reference; }
    }

    public Base nodeBase
    {
        get { return _remoteScenarioNode; }
    }

    public remoteScenarioMVController(RemoteScenario remoteScenarioNode, IEveClientController eve, syvelinIGui3dEveRowRemoteScenarioProController remoteScenarioGfx, ResourcesManager resources)
    {
        _remoteScenarioNode = remoteScenarioNode;
        _eve = eve;
        _remoteScenarioGfx = remoteScenarioGfx;

        if (_remoteScenarioNode != null && _remoteScenarioGfx != null)
        {
            // The row is seeded before the handlers are attached, so it shows the node's value
            // even when no change follows.
            _remoteScenarioGfx.value = _remoteScenarioNode.value;
            _remoteScenarioNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _remoteScenarioNode.onValueChangeCallback += onValueChangeCallback;
            _remoteScenarioGfx.onPressedCallback += onPressed;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _remoteScenarioNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_remoteScenarioNode != null)
        {
            _remoteScenarioNode.onValueChangeCallback -= onValueChangeCallback;
            _remoteScenarioNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_remoteScenarioGfx != null)
        {
            _remoteScenarioGfx.onPressedCallback -= onPressed;
        }
        _eve = null;
        _remoteScenarioNode = null;
        _remoteScenarioGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_remoteScenarioGfx != null)
        {
            _remoteScenarioGfx.Update();
        }
    }

    /// <summary>
    /// No null check here. This handler is attached only when node and row both exist, and Destroy
    /// detaches it.
    /// </summary>
    void onGuiBehaviourChangeCallback(Base sender)
    {
        _remoteScenarioGfx.IsHide = sender.isHide;
        _remoteScenarioGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        // Only Model and Controller are handled. Any other changer leaves both the row and the
        // server untouched.
        switch (eChanger)
        {
            case EChanger.Model:
                // Value changed locally so dispatch the change
                _eve.DispatchNodeValue(sender);
                break;
            case EChanger.Controller:
                // Value changed by scene update
                _remoteScenarioGfx.value = _remoteScenarioNode.value;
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
        // The write goes to the node only. It reaches the server when onValueChangeCallback
        // receives it as a Model change.
        _remoteScenarioNode.SetValue(1);
    }

    bool isValid()
    {
        // False once Destroy has cleared the references, and also when the controller was built
        // with any of them null.
        return _remoteScenarioGfx != null && _eve != null && _remoteScenarioNode != null;
    }
}

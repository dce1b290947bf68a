using syvelin.Eden;
using syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Shutter node to its row on the map: Close, Stop and Open light the left, center and
/// right buttons, and a press on one writes its value.
/// </summary>
[msMVController(typeof (Shutter))]
public class shutterMVController : IBaseMVController
{
    Shutter _shutterNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowShutterProController _shutterGfx;
    public Shutter ShutterNode { get { return _shutterNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowShutterProController ShutterGfx { get { return _shutterGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _shutterGfx; } }

    public string referenceID
    {
        get { return _shutterNode == null ? "-1" : _shutterNode.reference; }
    }

    public Base nodeBase
    {
        get { return _shutterNode; }
    }

    public shutterMVController(Shutter shutterNode, IEveClientController eve, syvelinIGui3dEveRowShutterProController shutterGfx)
    {
        _shutterNode = shutterNode;
        _eve = eve;
        _shutterGfx = shutterGfx;

        if (_shutterNode != null && _shutterGfx != null)
        {
            _shutterGfx.state = asState(_shutterNode.value);
            _shutterNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _shutterNode.onValueChangeCallback += onValueChangeCallback;
            _shutterGfx.onValueChangedCallback += onButtonPressed;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _shutterNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_shutterNode != null)
        {
            _shutterNode.onValueChangeCallback -= onValueChangeCallback;
            _shutterNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_shutterGfx != null)
        {
            _shutterGfx.onValueChangedCallback -= onButtonPressed;
        }
        _eve = null;
        _shutterNode = null;
        _shutterGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_shutterGfx != null)
        {
            _shutterGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _shutterGfx.IsHide = sender.isHide;
        _shutterGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        switch (eChanger)
        {
            case EChanger.Model:
                // Value changed locally so dispatch the change
                _eve.DispatchNodeValue(sender);
                break;
            case EChanger.Controller:
                // Value changed by scene update
                _shutterGfx.state = asState(_shutterNode.value);
                break;
        }
    }

    // The mapping that mapTemplateMVController uses; any other value lights the center (Stop).
    static EShutterState asState(EShutterValue value)
    {
        switch (value)
        {
            case EShutterValue.Close:
                return EShutterState.left;
            case EShutterValue.Open:
                return EShutterState.right;
            default:
                return EShutterState.center;
        }
    }

    static EShutterValue asValue(EShutterState state)
    {
        switch (state)
        {
            case EShutterState.left:
                return EShutterValue.Close;
            case EShutterState.right:
                return EShutterValue.Open;
            default:
                return EShutterValue.Stop;
        }
    }

    // A press on a button writes its value.
    void onButtonPressed(syvelinIGui3dEveRowShutterProController sender)
    {
        if (!isValid())
        {
            return;
        }
        _shutterNode.SetValue(asValue(sender.state));
    }

    bool isValid()
    {
        return _shutterGfx != null && _eve != null && _shutterNode != null;
    }
}

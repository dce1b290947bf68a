using syvelin.Eden;
using syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Dimmer node to its widget row on the map: the power sub-node (a Switch, 1 is on) to the
/// row's switch and the intensity sub-node (a Slider) to its slider; each user change is written to
/// its sub-node.
/// </summary>
[msMVController(typeof (Dimmer))]
public class widgetDimmerMVController : IBaseMVController
{
    Dimmer _dimmerNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowWidgetDimmerProController _dimmerGfx;
    public Dimmer DimmerNode { get { return _dimmerNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowWidgetDimmerProController DimmerGfx { get { return _dimmerGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _dimmerGfx; } }

    public string referenceID
    {
        get { return _dimmerNode == null ? "-1" : _dimmerNode.reference; }
    }

    public Base nodeBase
    {
        get { return _dimmerNode; }
    }

    /// <summary>
    /// The node must hold both power and intensity, as mapTemplateMVController checks before it
    /// builds this controller.
    /// </summary>
    public widgetDimmerMVController(Dimmer dimmerNode, IEveClientController eve, syvelinIGui3dEveRowWidgetDimmerProController dimmerGfx)
    {
        _dimmerNode = dimmerNode;
        _eve = eve;
        _dimmerGfx = dimmerGfx;

        if (_dimmerNode != null && _dimmerGfx != null)
        {
            show();
            _dimmerNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _dimmerNode.power.onValueChangeCallback += onValueChangeCallback;
            _dimmerNode.intensity.onValueChangeCallback += onValueChangeCallback;
            _dimmerGfx.onPowerChangedCallback += onPowerChanged;
            _dimmerGfx.onIntensityChangedCallback += onIntensityChanged;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _dimmerNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_dimmerNode != null)
        {
            _dimmerNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _dimmerNode.power.onValueChangeCallback -= onValueChangeCallback;
            _dimmerNode.intensity.onValueChangeCallback -= onValueChangeCallback;
        }
        if (_dimmerGfx != null)
        {
            _dimmerGfx.onPowerChangedCallback -= onPowerChanged;
            _dimmerGfx.onIntensityChangedCallback -= onIntensityChanged;
        }
        _eve = null;
        _dimmerNode = null;
        _dimmerGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_dimmerGfx != null)
        {
            _dimmerGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _dimmerGfx.IsHide = sender.isHide;
        _dimmerGfx.IsDisable = sender.isDisable;
    }

    // Both sub-nodes report here; each dispatches itself.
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
                show();
                break;
        }
    }

    void show()
    {
        _dimmerGfx.isOn = _dimmerNode.power.value == 1;
        _dimmerGfx.intensity = _dimmerNode.intensity.value;
    }

    void onPowerChanged(syvelinIGui3dEveRowWidgetDimmerProController sender)
    {
        if (!isValid())
        {
            return;
        }
        _dimmerNode.power.SetValue(sender.isOn ? (byte)1 : (byte)0);
    }

    void onIntensityChanged(syvelinIGui3dEveRowWidgetDimmerProController sender)
    {
        if (!isValid())
        {
            return;
        }
        _dimmerNode.intensity.SetValue(sender.intensity);
    }

    bool isValid()
    {
        return _dimmerGfx != null && _eve != null && _dimmerNode != null;
    }
}

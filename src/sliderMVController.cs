/*
 * Mirrors a Slider node's value on its row and feeds edits back to the node. Construction seeds
 * the row from the node and subscribes to the node's value and gui-behaviour events and to the
 * row's value event. Changes tagged Model are dispatched through the Eve client controller,
 * changes tagged Controller refresh the row, and a row edit calls Slider.SetValue. Destroy undoes
 * the subscriptions and drops the references.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using syvelin.Unity;

/// <summary>
/// Binds a Slider node to its row on the map; the row's new number is written.
/// </summary>
[msMVController(typeof (Slider))]
public class sliderMVController : IBaseMVController
{
    Slider _sliderNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowSliderProController _sliderGfx;
    public Slider SliderNode { get { return _sliderNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowSliderProController SliderGfx { get { return _sliderGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _sliderGfx; } }

    public string referenceID
    {
        // Falls back to "-1" once the node reference is gone.
        get { return _sliderNode == null ? "-1" : _sliderNode.reference; }
    }

    public Base nodeBase
    {
        get { return _sliderNode; }
    }

    public sliderMVController(Slider sliderNode, IEveClientController eve, syvelinIGui3dEveRowSliderProController sliderGfx, ResourcesManager resources)
    {
        _sliderNode = sliderNode;
        _eve = eve;
        _sliderGfx = sliderGfx;

        // Without both a node and a row nothing is subscribed, so none of the handlers ever run.
        if (_sliderNode != null && _sliderGfx != null)
        {
            // Seeding happens before onNumberChanged is hooked up, so it cannot echo back into the
            // node.
            _sliderGfx.value = _sliderNode.value;
            _sliderNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _sliderNode.onValueChangeCallback += onValueChangeCallback;
            _sliderGfx.onValueChangedCallback += onNumberChanged;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _sliderNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_sliderNode != null)
        {
            // Unsubscribing must come before the nulling below, because the gui-behaviour handler
            // dereferences _sliderGfx unchecked.
            _sliderNode.onValueChangeCallback -= onValueChangeCallback;
            _sliderNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_sliderGfx != null)
        {
            _sliderGfx.onValueChangedCallback -= onNumberChanged;
        }
        _eve = null;
        _sliderNode = null;
        _sliderGfx = null;
    }

    public void UpdatePresentation()
    {
        // A no-op once Destroy has run.
        if (_sliderGfx != null)
        {
            _sliderGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _sliderGfx.IsHide = sender.isHide;
        _sliderGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        // Changes tagged Controller only refresh the row, so they are not dispatched again.
        switch (eChanger)
        {
            case EChanger.Model:
                // Value changed locally so dispatch the change
                _eve.DispatchNodeValue(sender);
                break;
            case EChanger.Controller:
                // Value changed by scene update
                _sliderGfx.value = _sliderNode.value;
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
        // The row's number goes to Slider.SetValue without any clamping here.
        _sliderNode.SetValue(sender.value);
    }

    bool isValid()
    {
        // Also false when eve was null at construction, which silences both value handlers.
        return _sliderGfx != null && _eve != null && _sliderNode != null;
    }
}

/*
 * Keeps a Lock node and its map row in step. The constructor shows the node's value on the row,
 * subscribes to the node's behaviour and value callbacks and to the row's toggle, then computes
 * the hide and disable state. Changes made on the model side are sent to the server through the
 * Eve client, changes from a scene update reset the toggle, and the user's toggle writes 1 or 0 to
 * the node. Destroy unsubscribes everything and clears the fields.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Lock node to its row on the map: value 1 is locked, and the row's toggle writes 1 or 0.
/// </summary>
[msMVController(typeof (Lock))]
public class lockMVController : IBaseMVController
{
    Lock _lockNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowLockProController _lockGfx;
    public Lock LockNode { get { return _lockNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowLockProController LockGfx { get { return _lockGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _lockGfx; } }

    public string referenceID
    {
        get { return _lockNode == null ? "-1" : _lockNode.reference; }
    }

    public Base nodeBase
    {
        get { return _lockNode; }
    }

    public lockMVController(Lock lockNode, IEveClientController eve, syvelinIGui3dEveRowLockProController lockGfx)
    {
        _lockNode = lockNode;
        _eve = eve;
        _lockGfx = lockGfx;

        if (_lockNode != null && _lockGfx != null)
        {
            // Only exactly 1 shows as locked; 0 and every other value show as unlocked.
            _lockGfx.isOn = _lockNode.value == 1;
            _lockNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _lockNode.onValueChangeCallback += onValueChangeCallback;
            _lockGfx.onValueChangedCallback += onToggle;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _lockNode.ComputeGuiBehaviour();
        }
    }

    /// <summary>
    /// The scene view calls this when it rebuilds. Unsubscribing comes before clearing the fields,
    /// so neither the node nor the row calls into this controller once it is torn down.
    /// </summary>
    public void Destroy()
    {
        if (_lockNode != null)
        {
            _lockNode.onValueChangeCallback -= onValueChangeCallback;
            _lockNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_lockGfx != null)
        {
            _lockGfx.onValueChangedCallback -= onToggle;
        }
        _eve = null;
        _lockNode = null;
        _lockGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_lockGfx != null)
        {
            _lockGfx.Update();
        }
    }

    /// <summary>
    /// There is no null check here because this handler is attached only when both the node and the
    /// row exist.
    /// </summary>
    void onGuiBehaviourChangeCallback(Base sender)
    {
        _lockGfx.IsHide = sender.isHide;
        _lockGfx.IsDisable = sender.isDisable;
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
                _lockGfx.isOn = _lockNode.value == 1;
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
        // The toggle's new state goes to the node: on writes 1 and off writes 0.
        _lockNode.SetValue(sender.isOn ? (byte)1 : (byte)0);
    }

    /// <summary>
    /// This is false once Destroy has run, so a late callback does nothing.
    /// </summary>
    bool isValid()
    {
        return _lockGfx != null && _eve != null && _lockNode != null;
    }
}

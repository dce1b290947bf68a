/*
 * Keeps a Seeker node and its row in step both ways. The constructor copies the node's value into
 * the row and attaches handlers. Changes tagged Model go to the Eve client controller, changes
 * tagged Controller are copied into the row, and numbers entered on the row go back through
 * SetValue. Destroy detaches everything and clears all three references.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a Seeker node to its row on the map; the row's new position is written.
/// </summary>
[msMVController(typeof (Seeker))]
public class seekerMVController : IBaseMVController
{
    Seeker _seekerNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowSeekerProController _seekerGfx;
    public Seeker SeekerNode { get { return _seekerNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowSeekerProController SeekerGfx { get { return _seekerGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _seekerGfx; } }

    public string referenceID
    {
        // Reads "-1" after Destroy or when the controller was built without a node.
        get { return _seekerNode == null ? "-1" : _seekerNode.reference; }
    }

    public Base nodeBase
    {
        get { return _seekerNode; }
    }

    public seekerMVController(Seeker seekerNode, IEveClientController eve, syvelinIGui3dEveRowSeekerProController seekerGfx)
    {
        _seekerNode = seekerNode;
        _eve = eve;
        _seekerGfx = seekerGfx;

        // With a null eve the handlers are still attached, but isValid then makes the value
        // handlers return early.
        if (_seekerNode != null && _seekerGfx != null)
        {
            // Copied before onNumberChanged is attached, so this first write is not sent back to
            // the node.
            _seekerGfx.value = _seekerNode.value;
            _seekerNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _seekerNode.onValueChangeCallback += onValueChangeCallback;
            _seekerGfx.onValueChangedCallback += onNumberChanged;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _seekerNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_seekerNode != null)
        {
            // Handlers come off before the fields are cleared, because
            // onGuiBehaviourChangeCallback reads _seekerGfx without a check.
            _seekerNode.onValueChangeCallback -= onValueChangeCallback;
            _seekerNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_seekerGfx != null)
        {
            _seekerGfx.onValueChangedCallback -= onNumberChanged;
        }
        _eve = null;
        _seekerNode = null;
        _seekerGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_seekerGfx != null)
        {
            _seekerGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _seekerGfx.IsHide = sender.isHide;
        _seekerGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        // Any EChanger value other than Model and Controller is ignored.
        switch (eChanger)
        {
            case EChanger.Model:
                // Value changed locally so dispatch the change
                _eve.DispatchNodeValue(sender);
                break;
            case EChanger.Controller:
                // Value changed by scene update
                _seekerGfx.value = _seekerNode.value;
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
        // No clamping happens here; the row's value reaches Seeker.SetValue as it is.
        _seekerNode.SetValue(sender.value);
    }

    bool isValid()
    {
        // False after Destroy, and always false for a controller built with a null eve.
        return _seekerGfx != null && _eve != null && _seekerNode != null;
    }
}

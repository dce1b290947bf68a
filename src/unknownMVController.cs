/*
 * Labels a plain row with the node's name and keeps the row's hide and disable state in step with
 * the node. Only the node is subscribed to; the row sends nothing back. Value changes are relayed
 * to the Eve client controller only when they come from the model.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;

/// <summary>
/// Binds a node of a kind that has no MV controller of its own to a plain row with its name; the
/// row follows the node's gui behaviour.
/// </summary>
public class unknownMVController : IBaseMVController
{
    Base _node;
    IEveClientController _eve;
    syvelinIGui3dEveRowProController _rowGfx;
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowProController RowGfx { get { return _rowGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _rowGfx; } }

    public string referenceID
    {
        // Shows "-1" when no node is held.
        get { return _node == null ? "-1" : _node.reference; }
    }

    public Base nodeBase
    {
        get { return _node; }
    }

    public unknownMVController(Base node, IEveClientController eve, syvelinIGui3dEveRowProController rowGfx)
    {
        _node = node;
        _eve = eve;
        _rowGfx = rowGfx;
        if (_node != null && _rowGfx != null)
        {
            // The label is set once here; nothing below updates it if the node's name changes
            // later.
            _rowGfx.text.text = _node.name;
            _rowGfx.text.Update();
            _node.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _node.onValueChangeCallback += onValueChangeCallback;
            _node.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_node != null)
        {
            // No row handler was attached, so only the node's two handlers are removed.
            _node.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _node.onValueChangeCallback -= onValueChangeCallback;
        }
        _eve = null;
        _node = null;
        _rowGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_rowGfx != null)
        {
            _rowGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _rowGfx.IsHide = sender.isHide;
        _rowGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (_rowGfx == null || _eve == null || _node == null)
        {
            return;
        }
        // Changes tagged Controller are dropped because the row has no value to show.
        if (eChanger == EChanger.Model)
        {
            _eve.DispatchNodeValue(sender);
        }
    }
}

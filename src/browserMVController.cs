/*
 * Attaches to the node's behaviour and value events and to the row's open-browser event, but only
 * when both node and row are given. Behaviour changes copy hide and disable onto the row, value
 * changes marked Model are dispatched through the Eve client, and a press on the row's button
 * opens the node's url. Destroy detaches the same handlers and clears all three references. After
 * that isValid fails, so any late callback returns early.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using UnityEngine;

/// <summary>
/// Binds a Browser node to its row on the map; the row's browser button opens the node's url.
/// </summary>
[msMVController(typeof (Browser))]
public class browserMVController : IBaseMVController
{
    Browser _browserNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowBrowserProController _browserGfx;
    public Browser BrowserNode { get { return _browserNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowBrowserProController BrowserGfx { get { return _browserGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _browserGfx; } }

    public string referenceID
    {
        // "-1" stands for a controller with no node, which includes one after Destroy.
        get { return _browserNode == null ? "-1" : _browserNode.reference; }
    }

    public Base nodeBase
    {
        get { return _browserNode; }
    }

    public browserMVController(Browser browserNode, IEveClientController eve, syvelinIGui3dEveRowBrowserProController browserGfx)
    {
        _browserNode = browserNode;
        _eve = eve;
        _browserGfx = browserGfx;

        // If either the node or the row is null, nothing is attached and the row is left as it is.
        if (_browserNode != null && _browserGfx != null)
        {
            _browserNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _browserNode.onValueChangeCallback += onValueChangeCallback;
            _browserGfx.onOpenBrowserCallback += onOpenBrowser;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _browserNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_browserNode != null)
        {
            _browserNode.onValueChangeCallback -= onValueChangeCallback;
            _browserNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_browserGfx != null)
        {
            _browserGfx.onOpenBrowserCallback -= onOpenBrowser;
        }
        _eve = null;
        _browserNode = null;
        _browserGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_browserGfx != null)
        {
            _browserGfx.Update();
        }
    }

    /// <summary>
    /// There is no null check here. The handler is attached only when node and row are both
    /// present, and Destroy detaches it.
    /// </summary>
    void onGuiBehaviourChangeCallback(Base sender)
    {
        _browserGfx.IsHide = sender.isHide;
        _browserGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        // A Controller change is ignored here: unlike the pulse and scenario controllers, nothing
        // is copied to the row.
        if (eChanger == EChanger.Model)
        {
            // Value changed locally so dispatch the change
            _eve.DispatchNodeValue(sender);
        }
    }

    void onOpenBrowser(syvelinIGui3dEveRowBrowserProController sender)
    {
        if (!isValid())
        {
            return;
        }
        // Opens whatever url the node holds at the moment of the press.
        Application.OpenURL(_browserNode.url);
    }

    bool isValid()
    {
        return _browserGfx != null && _eve != null && _browserNode != null;
    }
}

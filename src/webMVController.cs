/*
 * Connects a Web node to a browser row. The row follows the node's hide and disable state, and
 * changes tagged Model are dispatched through the Eve client controller. The row's open-browser
 * event opens the node's url through Application.OpenURL.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using UnityEngine;

/// <summary>
/// Binds a Web node to its row on the map; the row's browser button opens the node's web page.
/// </summary>
[msMVController(typeof (Web))]
public class webMVController : IBaseMVController
{
    Web _webNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowBrowserProController _webGfx;
    public Web WebNode { get { return _webNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowBrowserProController WebGfx { get { return _webGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _webGfx; } }

    public string referenceID
    {
        // Returns "-1" when no node is held.
        get { return _webNode == null ? "-1" : _webNode.reference; }
    }

    public Base nodeBase
    {
        get { return _webNode; }
    }

    public webMVController(Web webNode, IEveClientController eve, syvelinIGui3dEveRowBrowserProController webGfx, msSceneController msSceneController, bool isMapStyle)
    {
        _webNode = webNode;
        _eve = eve;
        _webGfx = webGfx;

        if (_webNode != null && _webGfx != null)
        {
            // Unlike the value rows, nothing is copied into the row before the handlers are
            // attached.
            _webNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _webNode.onValueChangeCallback += onValueChangeCallback;
            _webGfx.onOpenBrowserCallback += onOpenBrowser;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _webNode.ComputeGuiBehaviour();
        }
    }

    public void Destroy()
    {
        if (_webNode != null)
        {
            // Handlers are removed before the fields are nulled, since
            // onGuiBehaviourChangeCallback reads _webGfx unchecked.
            _webNode.onValueChangeCallback -= onValueChangeCallback;
            _webNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_webGfx != null)
        {
            _webGfx.onOpenBrowserCallback -= onOpenBrowser;
        }
        _eve = null;
        _webNode = null;
        _webGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_webGfx != null)
        {
            _webGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _webGfx.IsHide = sender.isHide;
        _webGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        // A change tagged Controller is ignored because the row shows no value.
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
        // The sender is not used; the url is read from the node at click time, so it is always the
        // node's current url.
        Application.OpenURL(_webNode.url);
    }

    bool isValid()
    {
        // False after Destroy, and always false if eve was null when built, which also keeps the
        // browser from opening.
        return _webGfx != null && _eve != null && _webNode != null;
    }
}

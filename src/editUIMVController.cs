using System;
using syvelin.Eden.SceneGraph;

/// <summary>
/// A node's options in EditUI mode: a pop-up titled with the node's name that, when the node may be
/// removed, holds a Remove button. What removal does is left to onRemoveClicked.
/// </summary>
public class editUIMVController
{
    syvelinIGui3dEvePopUpProController _popupGfx;
    public Action<editUIMVController> onRemoveClicked;

    public editUIMVController(Base node, syvelinIGui3dBaseController gfx, bool canRemove)
    {
        _popupGfx = msFactory.CreatePopUp();
        _popupGfx.item.AlignToScreen(msScreen.AlignmentMode);
        _popupGfx.title = node.name;
        if (canRemove)
        {
            syvelinIGui3dButtonProController removeButton = syvelin.Unity.Gui.System.CreateButton();
            removeButton.text.text = "Remove";
            removeButton.onClickedCallback += delegate(syvelinIGui3dButtonProController sender)
            {
                // The pop-up closes first, so that the removal may rebuild the view behind it.
                _popupGfx.ClosePopUp(true);
                if (onRemoveClicked != null)
                {
                    onRemoveClicked(this);
                }
            };
            _popupGfx.list.AddItem(removeButton, null);
        }
        _popupGfx.onClosePopUp = delegate
        {
            syvelin.Unity.Gui.System.HideLayerPopUp();
        };
        syvelin.Unity.Gui.System.ShowLayerPopUp(_popupGfx);
        _popupGfx.Update();
    }
}

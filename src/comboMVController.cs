using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using syvelin.Unity;

/// <summary>
/// Binds a Combo node to its drop-down row on the map: the row shows the chosen entry, its tap opens
/// a pop-up with one button per entry, and a tap on one writes that entry's index.
/// </summary>
[msMVController(typeof (Combo))]
public class comboMVController : IBaseMVController
{
    Combo _comboNode;
    IEveClientController _eve;
    syvelinIGui3dEveRowDropDownProController _comboGfx;
    syvelinIGui3dEvePopUpProController _popupGfx;
    public Combo ComboNode { get { return _comboNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveRowDropDownProController ComboGfx { get { return _comboGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _comboGfx; } }

    public string referenceID
    {
        get { return _comboNode == null ? "-1" : _comboNode.reference; }
    }

    public Base nodeBase
    {
        get { return _comboNode; }
    }

    public comboMVController(Combo comboNode, IEveClientController eve, syvelinIGui3dEveRowDropDownProController comboGfx, ResourcesManager resources, msSceneController msSceneController, bool isMapStyle)
    {
        _comboNode = comboNode;
        _eve = eve;
        _comboGfx = comboGfx;

        if (_comboNode != null && _comboGfx != null)
        {
            showChosenEntry();
            _comboNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _comboNode.onValueChangeCallback += onValueChangeCallback;
            _comboGfx.onDropDownPopUpClick += onDropDownPopUpClick;
            // Runs after the callbacks are attached, so the hide and disable state reaches the row.
            _comboNode.ComputeGuiBehaviour();
        }
    }

    /// <summary>
    /// An open pop-up is closed without its close handler, which would touch the fields cleared
    /// here.
    /// </summary>
    public void Destroy()
    {
        if (_comboNode != null)
        {
            _comboNode.onValueChangeCallback -= onValueChangeCallback;
            _comboNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }
        if (_comboGfx != null)
        {
            _comboGfx.onDropDownPopUpClick -= onDropDownPopUpClick;
        }
        if (_popupGfx != null)
        {
            _popupGfx.onClosePopUp = null;
            _popupGfx.ClosePopUp(false);
            syvelin.Unity.Gui.System.HideLayerPopUp();
            _popupGfx = null;
        }
        _eve = null;
        _comboNode = null;
        _comboGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_comboGfx != null)
        {
            _comboGfx.Update();
        }
        if (_popupGfx != null)
        {
            _popupGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _comboGfx.IsHide = sender.isHide;
        _comboGfx.IsDisable = sender.isDisable;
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
                showChosenEntry();
                break;
        }
    }

    // An index outside the entries shows no entry.
    void showChosenEntry()
    {
        bool known = _comboNode.value >= 0 && _comboNode.value < _comboNode.entries.Count;
        _comboGfx.SetValue(known ? _comboNode.entries[_comboNode.value] : "");
    }

    void onDropDownPopUpClick(syvelinIGui3dEveRowDropDownProController sender)
    {
        if (!isValid())
        {
            return;
        }
        _popupGfx = msFactory.CreatePopUp();
        _popupGfx.item.AlignToScreen(msScreen.AlignmentMode);
        _popupGfx.title = _comboNode.name;
        for (int i = 0; i < _comboNode.entries.Count; i++)
        {
            int index = i;
            syvelinIGui3dButtonProController entryButton = syvelin.Unity.Gui.System.CreateButton();
            entryButton.text.text = _comboNode.entries[i];
            entryButton.onClickedCallback += delegate(syvelinIGui3dButtonProController button)
            {
                _popupGfx.ClosePopUp(true);
                _comboNode.SetValue(index);
            };
            _popupGfx.list.AddItem(entryButton, null);
        }
        _popupGfx.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController popUp)
        {
            syvelin.Unity.Gui.System.HideLayerPopUp();
            _popupGfx = null;
        };
        syvelin.Unity.Gui.System.ShowLayerPopUp(_popupGfx);
        _popupGfx.Update();
    }

    bool isValid()
    {
        return _comboGfx != null && _eve != null && _comboNode != null;
    }
}

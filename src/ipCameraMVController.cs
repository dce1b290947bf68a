/*
 * Binds an IP camera scene-graph node to its 3D GUI control and keeps the two in step. The
 * constructor subscribes to the node's value and behaviour callbacks, the global edit-mode event
 * and, when given, the scene reload event. In Compact view it streams the camera straight into the
 * control; in other views it shows the node's first icon instead. Clicking the control opens a
 * popup holding a zoomable second camera control that streams the same source. The popup fields
 * are set on click and cleared by the close handler or Destroy, and UpdatePresentation refreshes
 * whichever of them is non-null. Destroy must run to detach the handlers, since the edit-mode
 * event is static.
 */
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using syvelin.Unity;
using UnityEngine;

public class ipCameraMVController : IBaseMVController {

    IPCamera _ipCameraNode;
    IEveClientController _eve;
    syvelinIGui3dEveIPCameraProController _ipCameraGfx;
    syvelinIGui3dEvePopUpProController _popupGfx;
    Icon _iconPopUp;
    /// <summary>
    /// Together with _popupGfx and _zoomablePopUp, this is non-null only while a popup is open, and
    /// a View change restreams into it then.
    /// </summary>
    syvelinIGui3dEveIPCameraProController _ipCameraPopUp;
    syvelinIGui3dEveZoomableButtonProController _zoomablePopUp;
    Texture2D _cameraTexture;
    msSceneController _msSceneController;
    public IPCamera IpCameraNode { get { return _ipCameraNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveIPCameraProController IpCameraGfx { get { return _ipCameraGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _ipCameraGfx; } }

    public string referenceID
    {
        get
        {
            if (_ipCameraNode != null)
            {
                return _ipCameraNode.reference;
            }
            return "-1";
        }
    }
    public Base nodeBase
    {
        get
        {
            return _ipCameraNode;
        }
    }
    /// <summary>
    /// False from the moment the popup opens until its close handler or Destroy runs.
    /// </summary>
    bool popUpisClose = true;
    // Kept so that Destroy can take it off the scene controller again.
    System.Action _onReloadScene;

    /// <summary>
    /// msSceneController is optional; without it no reload handler is hooked.
    /// </summary>
    public ipCameraMVController(IPCamera ipCameraNode, IEveClientController eve, syvelinIGui3dEveIPCameraProController ipCameraGfx, ResourcesManager m_resources, msSceneController msSceneController = null)
    {

        _ipCameraNode = ipCameraNode;
        _eve = eve;
        _ipCameraGfx = ipCameraGfx;
        // The first icon is read before the null check below, so the constructor needs a non-null
        // node with at least one icon.
        _iconPopUp = ipCameraNode.icons[0];
        _msSceneController = msSceneController;
        // Applies the current mode once before subscribing, so the timer flag is right from
        // creation; the handler returns early if the control is null.
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;
        // On scene reload, resets the orientation to Portrait then Eve unless it is forced, and
        // destroys the open popup's game object if there is one.
        _onReloadScene = delegate
        {
            if (!msScreen.IsForced)
            {
                msScreen.SetOrientation(EMsScreenOrientation.Portrait);
                msScreen.SetOrientation(EMsScreenOrientation.Eve);

            }
            if (_popupGfx != null)
            {
                GameObject.Destroy(_popupGfx.item.gameObject);
            }
        };
        if (msSceneController != null)
        {
            msSceneController.onReloadScene += _onReloadScene;
        }
        // Everything below needs both node and control; if either is null, the controller only
        // reacts to edit-mode changes and reloads.
        if (_ipCameraNode != null && _ipCameraGfx != null)
        {

            
            _ipCameraNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _ipCameraNode.onValueChangeCallback += onValueChangeCallback;

            // In Compact view the control shows the live stream itself; in other views it only
            // shows an icon, and video appears only in the popup.
            if (_ipCameraNode.viewMode == EComponentGuiViewMode.Compact)
            {
                MediaStreamManager.AddStreaming(_ipCameraNode.url, _ipCameraNode.image_url, _ipCameraNode.format, _ipCameraGfx, _ipCameraNode.useTCP, _ipCameraNode.buffer);
                _ipCameraGfx.item.mesh.color = Color.black;
            }
            else
            {
                IconModel iconModel = new IconModel();
                Texture2D texture = m_resources.GetTexture2D(_ipCameraNode.icons[0].srcId);
                // Size and offset take the first two entries of the icon's texture transform, e.g.
                // size [0.5, 0.25] gives Vector3(0.5, 0.25, 0).
                Vector3 iconTextureSize = new Vector3(_ipCameraNode.icons[0].textureTransform.size[0], _ipCameraNode.icons[0].textureTransform.size[1]);
                Vector3 iconTextureOffset = new Vector3(_ipCameraNode.icons[0].textureTransform.offset[0], _ipCameraNode.icons[0].textureTransform.offset[1]);
                Color32 iconColor = Color.white;
                Color32 iconTextureTransformColor = syvelin.Unity.Gui.System.skin.selectionColor;
                // The icon stays white unless the node's icon enables its own colors.
                if (_ipCameraNode.icons[0].enableColors)
                {
                    iconColor = new Color32(_ipCameraNode.icons[0].color.r, _ipCameraNode.icons[0].color.g, _ipCameraNode.icons[0].color.b, _ipCameraNode.icons[0].color.a);
                }

                iconModel.Init(texture, iconTextureSize, iconTextureOffset, iconColor, null, Vector2.zero, Vector2.zero, iconTextureTransformColor, "", false, false, -1, EEditMode.Normal);
                _ipCameraGfx.setIcon(iconModel);
            }

            // Each click builds a new popup: the frame with the icon and node name, a zoomable
            // button, and a second camera control nested in that button, which becomes the popup
            // list's only item.
            _ipCameraGfx.onClickCamera += delegate(syvelinIGui3dEveIPCameraProController sender)
            {

                if (!msScreen.IsForced)
                {
                    msScreen.SetOrientation(EMsScreenOrientation.AutoRotation);
                }
                popUpisClose = false;
                _popupGfx = msFactory.CreatePopUp();
                _popupGfx.iconTexture = m_resources.GetTexture2D(_iconPopUp.srcId);
                _popupGfx.item.AlignToScreen(msScreen.AlignmentMode);
                _popupGfx.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y, -0.001f);
                if (_iconPopUp.enableColors)
                {
                    _popupGfx.iconColor = new Color32(_iconPopUp.color.r, _iconPopUp.color.g, _iconPopUp.color.b, _iconPopUp.color.a);
                }
                else
                {
                    _popupGfx.iconColor = Color.white;
                }

                _popupGfx.iconTextureOffset = new Vector2(_iconPopUp.textureTransform.offset[0], _iconPopUp.textureTransform.offset[1]);
                _popupGfx.iconTextureSize = new Vector2(_iconPopUp.textureTransform.size[0], _iconPopUp.textureTransform.size[1]);
                _popupGfx.title = _ipCameraNode.name;
                _zoomablePopUp = msFactory.CreateZoomableButton();
                _zoomablePopUp.Update();
                // The zoomable area is one row height shorter than the popup and is placed one row
                // height lower, so it fills the popup below that row.
                _zoomablePopUp.item.size = new Vector3(_popupGfx.item.size.x, _popupGfx.item.size.y - msUtility.CalculateHeightRow(0f));
                // It also sits 0.005 further along negative z than the popup frame.
                _zoomablePopUp.item.transform.localPosition = new Vector3(_popupGfx.item.transform.localPosition.x, _popupGfx.item.transform.localPosition.y - msUtility.CalculateHeightRow(0f), _popupGfx.item.transform.localPosition.z - 0.005f);
                _ipCameraPopUp = msFactory.CreateIPCamera(_ipCameraNode.name);
                // The popup camera uses the same url, image url, format, TCP flag and buffer as
                // the main control.
                MediaStreamManager.AddStreaming(_ipCameraNode.url, _ipCameraNode.image_url, _ipCameraNode.format, _ipCameraPopUp, _ipCameraNode.useTCP, _ipCameraNode.buffer);
                _ipCameraPopUp.item.mesh.color = Color.black;
                _zoomablePopUp.addChildren(_ipCameraPopUp);
                _popupGfx.list.AddItem(_zoomablePopUp, null);
                // Clearing the popup fields stops UpdatePresentation from updating them and stops
                // View changes from restreaming into the popup camera.
                _popupGfx.onClosePopUp = delegate(syvelinIGui3dEvePopUpProController s)
                {
                    if (!msScreen.IsForced)
                    {
                        msScreen.SetOrientation(EMsScreenOrientation.Portrait);
                        msScreen.SetOrientation(EMsScreenOrientation.Eve);

                    }
                    syvelin.Unity.Gui.System.HideLayerPopUp();
                    _ipCameraPopUp = null;
                    popUpisClose = true;
                    _popupGfx = null;
                    _zoomablePopUp = null;
                };
                syvelin.Unity.Gui.System.ShowLayerPopUp(_popupGfx);
                _popupGfx.Update();
            };

            // A compact camera in a map-style scene is made non-interactive; every other
            // combination keeps the control's default.
            if (_ipCameraNode.scene.isGuiMapStyle && _ipCameraNode.viewMode == EComponentGuiViewMode.Compact)
            {
                _ipCameraGfx.isInteractive = false;
            }
            _ipCameraGfx.Update();
            _ipCameraGfx.onClickComponentCallback += onBuildOptions;
            // Runs after the behaviour callback is subscribed, so any change it raises through
            // that callback reaches the control.
            _ipCameraNode.ComputeGuiBehaviour();
        }
    }

    /// <summary>
    /// Undoes the constructor's subscriptions, closes an open popup, then drops the references so
    /// isValid fails and later callbacks return early.
    /// </summary>
    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_msSceneController != null)
        {
            _msSceneController.onReloadScene -= _onReloadScene;
        }

        if (_ipCameraNode != null)
        {
            _ipCameraNode.onValueChangeCallback -= onValueChangeCallback;
            _ipCameraNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
        }

        if (_popupGfx != null)
        {
            // Cleared before ClosePopUp so that closing cannot call back into the handler, whose
            // cleanup is done directly below instead.
            _popupGfx.onClosePopUp = null;
            if (!msScreen.IsForced)
            {
                msScreen.SetOrientation(EMsScreenOrientation.Portrait);
                msScreen.SetOrientation(EMsScreenOrientation.Eve);

            }
            _popupGfx.ClosePopUp(false);
            syvelin.Unity.Gui.System.HideLayerPopUp();
            _ipCameraPopUp = null;
            popUpisClose = true;
            _popupGfx = null;
            _zoomablePopUp = null;
        }
        _eve = null;
        _ipCameraNode = null;
        _ipCameraGfx = null;
    }

    /// <summary>
    /// Can be called after Destroy, when every reference is null and nothing is updated.
    /// </summary>
    public void UpdatePresentation()
    {

        if (_ipCameraGfx != null)
        {
            _ipCameraGfx.Update();
        }
        if (_popupGfx != null)
        {
            _popupGfx.Update();
        }
        if (_ipCameraPopUp != null)
        {
            _ipCameraPopUp.Update();
        }
        if (_zoomablePopUp != null)
        {
            _zoomablePopUp.Update();
        }
    }

    /// <summary>
    /// Copies the node's hide and disable flags onto the control without a null check, so it relies
    /// on Destroy unsubscribing before the control is dropped.
    /// </summary>
    void onGuiBehaviourChangeCallback(Base sender)
    {
        _ipCameraGfx.IsHide = sender.isHide;
        _ipCameraGfx.IsDisable = sender.isDisable;
    }

    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        switch (eChanger)
        {
            // A View change restarts streaming with the node's current settings: into the main
            // control unless the view is Modal, and into the popup camera if a popup is open.
            case EChanger.View:
                Debug.Log(_ipCameraNode.format);
                if (_ipCameraNode.viewMode != EComponentGuiViewMode.Modal)
                {
                    MediaStreamManager.AddStreaming(_ipCameraNode.url, _ipCameraNode.image_url, _ipCameraNode.format, _ipCameraGfx, _ipCameraNode.useTCP, _ipCameraNode.buffer);
                    _ipCameraGfx.item.mesh.color = Color.black;
                }

                if (_ipCameraPopUp != null)
                {
                    MediaStreamManager.AddStreaming(_ipCameraNode.url, _ipCameraNode.image_url, _ipCameraNode.format, _ipCameraPopUp, _ipCameraNode.useTCP, _ipCameraNode.buffer);
                    _ipCameraPopUp.item.mesh.color = Color.black;
                }

                break;
            case EChanger.Model:
                // Model changes are handed to the client controller to dispatch the node's value.
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    void onChangeEditMode(EEditMode mode)
    {
        if (_ipCameraGfx == null)
        {
            return;
        }
        // The timer flag is false for Info, Normal and Recording, and true for Timer, EditUI,
        // ForceTimer, Favorites and TimerCalendar; any other mode leaves it as it is.
        switch (mode)
        {
            case EEditMode.Info:
                _ipCameraGfx.isTimerMode = false;
                break;
            case EEditMode.Normal:
                _ipCameraGfx.isTimerMode = false;
                break;
            case EEditMode.Recording:
                _ipCameraGfx.isTimerMode = false;
                break;
            case EEditMode.Timer:
                _ipCameraGfx.isTimerMode = true;
                break;
            case EEditMode.EditUI:
                _ipCameraGfx.isTimerMode = true;
                break;
            case EEditMode.ForceTimer:
                _ipCameraGfx.isTimerMode = true;
                break;
            case EEditMode.Favorites:
                _ipCameraGfx.isTimerMode = true;
                break;
            case EEditMode.TimerCalendar:
                _ipCameraGfx.isTimerMode = true;
                break;
        }
    }

    bool isValid()
    {
        // Becomes false once Destroy has cleared the references.
        return _ipCameraGfx != null && _eve != null && _ipCameraNode != null;
    }

    void onBuildOptions()
    {
        // Only in EditUI mode does a click build an edit controller; its remove action detaches
        // the node from its parent and refreshes the current scene node when a scene controller
        // was given.
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
                editUIMVController ctrl = new editUIMVController(_ipCameraNode, _ipCameraGfx, true);
                ctrl.onRemoveClicked = delegate(editUIMVController sender)
                {
                    _ipCameraNode.parent.RemoveChild(_ipCameraNode);
                    if (_msSceneController != null) {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
        }
    }

}

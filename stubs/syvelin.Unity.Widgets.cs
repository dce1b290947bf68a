// Stand-in widgets of the syvelin.Unity 3D GUI toolkit (a renderer that cannot be had here): the
// pop-up and its list, the zoomable button, the IP camera tile, the irrigation row with its garden
// rows and the error row. They keep what the project sets and draw nothing; the user's actions are
// public methods.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each controller adds a syvelinGui3dItem to the GameObject it is given, exposes it as item, and
/// passes Update on to that item's mesh. The pop-up list, the zoomable button, the irrigation row
/// and the map panel hold child controllers: each re-parents a child's item transform under its own
/// and keeps the child in a list, and the map panel also sets the child's local position and size.
/// The user's actions are public methods that raise the matching callbacks, and the IP camera tile
/// and the map panel do the same from the item's onTapCallback. A pop-up runs ClosePopUp only once:
/// it raises onClosePopUp, then destroys its GameObject. The irrigation row raises
/// onIrrigationPopUpClose before it destroys its garden rows, so GetData returns the programs only
/// while the rows still exist, and every row must be a syvelinGui3dRowGardenProController for its
/// Cast to succeed.
/// </summary>
public interface syvelinIGui3dEvePopUpProController : syvelinIGui3dBaseController
{
    Texture2D iconTexture { get; set; }
    Color32 iconColor { get; set; }
    Vector2 iconTextureOffset { get; set; }
    Vector2 iconTextureSize { get; set; }
    string title { get; set; }
    syvelinGui3dEveListProController list { get; }
    Action<syvelinIGui3dEvePopUpProController> onClosePopUp { get; set; }
    void ClosePopUp(bool animated);
}

public class syvelinGui3dEvePopUpProController : syvelinIGui3dEvePopUpProController
{
    readonly syvelinGui3dItem _item;
    bool _closed;
    public syvelinIGui3dItem item { get { return _item; } }
    public Texture2D iconTexture { get; set; }
    public Color32 iconColor { get; set; }
    public Vector2 iconTextureOffset { get; set; }
    public Vector2 iconTextureSize { get; set; }
    public string title { get; set; }
    public syvelinGui3dEveListProController list { get; }
    public Action<syvelinIGui3dEvePopUpProController> onClosePopUp { get; set; }

    public syvelinGui3dEvePopUpProController(GameObject gameObject)
    {
        _item = gameObject.AddComponent<syvelinGui3dItem>();
        list = new syvelinGui3dEveListProController(gameObject.transform);
    }

    // The user's tap on the pop-up's close button.
    public void TapClose()
    {
        ClosePopUp(true);
    }

    // Raises onClosePopUp, then takes the pop-up and what its list holds off the scene.
    public void ClosePopUp(bool animated)
    {
        if (_closed)
        {
            return;
        }
        _closed = true;
        if (onClosePopUp != null) onClosePopUp(this);
        UnityEngine.Object.Destroy(_item.gameObject);
    }

    public void Update()
    {
        _item.mesh.Update();
    }
}

public class syvelinGui3dEveListProController
{
    readonly Transform _owner;
    public readonly List<syvelinIGui3dBaseController> items = new List<syvelinIGui3dBaseController>();

    public syvelinGui3dEveListProController(Transform owner)
    {
        _owner = owner;
    }

    public void AddItem(syvelinIGui3dBaseController controller, object data)
    {
        controller.item.transform.parent = _owner;
        items.Add(controller);
    }
}

public interface syvelinIGui3dEveZoomableButtonProController : syvelinIGui3dBaseController
{
    void addChildren(syvelinIGui3dBaseController controller);
}

public class syvelinGui3dEveZoomableButtonProController : syvelinIGui3dEveZoomableButtonProController
{
    readonly syvelinGui3dItem _item;
    public syvelinIGui3dItem item { get { return _item; } }
    public readonly List<syvelinIGui3dBaseController> children = new List<syvelinIGui3dBaseController>();

    public syvelinGui3dEveZoomableButtonProController(GameObject gameObject)
    {
        _item = gameObject.AddComponent<syvelinGui3dItem>();
    }

    public void addChildren(syvelinIGui3dBaseController controller)
    {
        controller.item.transform.parent = _item.transform;
        children.Add(controller);
    }

    public void Update()
    {
        _item.mesh.Update();
    }
}

public interface syvelinIGui3dEveIPCameraProController : syvelinIGui3dBaseController
{
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    bool isInteractive { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    Action<syvelinIGui3dEveIPCameraProController> onClickCamera { get; set; }
    void setIcon(IconModel icon);
}

public class syvelinGui3dEveIPCameraProController : syvelinIGui3dEveIPCameraProController
{
    readonly syvelinGui3dItem _item;
    public syvelinIGui3dItem item { get { return _item; } }
    public IconModel icon { get; private set; }
    public bool IsHide { get; set; }
    public bool IsDisable { get; set; }
    public bool isTimerMode { get; set; }
    public bool isInteractive { get { return _item.isInteractive; } set { _item.isInteractive = value; } }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    public Action<syvelinIGui3dEveIPCameraProController> onClickCamera { get; set; }

    public syvelinGui3dEveIPCameraProController(GameObject gameObject)
    {
        _item = gameObject.AddComponent<syvelinGui3dItem>();
        // A tap on the tile opens the camera, or in timer mode raises the child-component click.
        _item.onTapCallback += () =>
        {
            if (IsDisable) return;
            if (isTimerMode)
            {
                if (onClickComponentCallback != null) onClickComponentCallback();
            }
            else if (onClickCamera != null)
            {
                onClickCamera(this);
            }
        };
    }

    public void setIcon(IconModel icon)
    {
        this.icon = icon;
        _item.mesh.texture = icon.Icon;
        _item.mesh.color = icon.IconTextureColor;
    }

    public void Update()
    {
        _item.mesh.Update();
    }
}

public interface syvelinIGui3dEveIrrigationRowProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }
    bool isHide { get; set; }
    bool isDisable { get; set; }
    bool isTimerMode { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    Action<syvelinIGui3dEveIrrigationRowProController> onIrrigationPopUpClose { get; set; }
    Action<syvelinIGui3dEveIrrigationRowProController> onIrrigationPopUpClick { get; set; }
    Action<syvelinIGui3dEveIrrigationRowProController> onAddRowClickedCallback { get; set; }
    List<syvelinIGui3dRowGardenProController> garderRows { get; }
    List<GardenModel> GetData();
    void AddNewGardenRow(syvelinIGui3dRowGardenProController row);
    void RemoveGardenRow(syvelinIGui3dRowGardenProController row);
}

// A row whose tap opens a pop-up with one garden row per irrigation program.
public class syvelinGui3dEveIrrigationRowProController : syvelinGui3dEveRowStandInController, syvelinIGui3dEveIrrigationRowProController
{
    public bool isPopUpOpen { get; private set; }
    public bool isHide { get { return IsHide; } set { IsHide = value; } }
    public bool isDisable { get { return IsDisable; } set { IsDisable = value; } }
    public Action<syvelinIGui3dEveIrrigationRowProController> onIrrigationPopUpClose { get; set; }
    public Action<syvelinIGui3dEveIrrigationRowProController> onIrrigationPopUpClick { get; set; }
    public Action<syvelinIGui3dEveIrrigationRowProController> onAddRowClickedCallback { get; set; }
    public List<syvelinIGui3dRowGardenProController> garderRows { get; } = new List<syvelinIGui3dRowGardenProController>();

    public syvelinGui3dEveIrrigationRowProController(GameObject gameObject) : base(gameObject)
    {
    }

    protected override void onTap()
    {
        isPopUpOpen = true;
        if (onIrrigationPopUpClick != null) onIrrigationPopUpClick(this);
    }

    // The user's tap on the pop-up's add button.
    public void TapAddRow()
    {
        if (isPopUpOpen && onAddRowClickedCallback != null) onAddRowClickedCallback(this);
    }

    // The user closes the pop-up: the listeners read the rows first, then the rows are dropped.
    public void ClosePopUp()
    {
        if (!isPopUpOpen)
        {
            return;
        }
        if (onIrrigationPopUpClose != null) onIrrigationPopUpClose(this);
        foreach (syvelinIGui3dRowGardenProController row in garderRows.ToList())
        {
            RemoveGardenRow(row);
        }
        isPopUpOpen = false;
    }

    public List<GardenModel> GetData()
    {
        return garderRows.Cast<syvelinGui3dRowGardenProController>().Select(x => new GardenModel(x.selectedZone, x.days, x.enabled, x.duration)).ToList();
    }

    public void AddNewGardenRow(syvelinIGui3dRowGardenProController row)
    {
        row.item.transform.parent = item.transform;
        garderRows.Add(row);
    }

    public void RemoveGardenRow(syvelinIGui3dRowGardenProController row)
    {
        garderRows.Remove(row);
        UnityEngine.Object.Destroy(row.item.gameObject);
    }
}

public interface syvelinIGui3dRowGardenProController : syvelinIGui3dBaseController
{
    Dictionary<string, string> zones { get; set; }
    int selectedZone { get; set; }
    bool manualState { get; set; }
    Action<syvelinIGui3dRowGardenProController> onDeleteClicked { get; set; }
    Action<syvelinIGui3dRowGardenProController> onZoneChange { get; set; }
    Action<syvelinIGui3dRowGardenProController> onManualStateStateChange { get; set; }
    void SetData(GardenModel model, bool isDefault, bool inMinutes);
}

// One irrigation program in the pop-up: zone, days, enabled, duration, and the zone's manual state.
public class syvelinGui3dRowGardenProController : syvelinIGui3dRowGardenProController
{
    readonly syvelinGui3dItem _item;
    public syvelinIGui3dItem item { get { return _item; } }
    public Dictionary<string, string> zones { get; set; }
    public int selectedZone { get; set; }
    public bool manualState { get; set; }
    public int days;
    public bool enabled;
    public TimeSpan duration;
    public bool isDefault, inMinutes;
    public Action<syvelinIGui3dRowGardenProController> onDeleteClicked { get; set; }
    public Action<syvelinIGui3dRowGardenProController> onZoneChange { get; set; }
    public Action<syvelinIGui3dRowGardenProController> onManualStateStateChange { get; set; }

    public syvelinGui3dRowGardenProController(GameObject gameObject)
    {
        _item = gameObject.AddComponent<syvelinGui3dItem>();
    }

    public void SetData(GardenModel model, bool isDefault, bool inMinutes)
    {
        selectedZone = model.zone;
        days = model.days;
        enabled = model.enabled;
        duration = model.duration;
        this.isDefault = isDefault;
        this.inMinutes = inMinutes;
    }

    // The user picks a zone.
    public void SelectZone(int index)
    {
        selectedZone = index;
        if (onZoneChange != null) onZoneChange(this);
    }

    // The user flips the zone's manual switch.
    public void ToggleManualState()
    {
        manualState = !manualState;
        if (onManualStateStateChange != null) onManualStateStateChange(this);
    }

    // The user taps the delete button.
    public void TapDelete()
    {
        if (onDeleteClicked != null) onDeleteClicked(this);
    }

    public void Update()
    {
        _item.mesh.Update();
    }
}

// Shown in place of a component that could not be built.
public class syvelinGui3dEveErrorRowProController : syvelinIGui3dBaseController
{
    readonly syvelinGui3dItem _item;
    public syvelinIGui3dItem item { get { return _item; } }

    public syvelinGui3dEveErrorRowProController(GameObject gameObject)
    {
        _item = gameObject.AddComponent<syvelinGui3dItem>();
    }

    public void Update()
    {
        _item.mesh.Update();
    }
}

public interface syvelinIGui3dEveMapTemplateProController : syvelinIGui3dBaseController
{
    Vector2 CanvasSize { get; set; }
    Vector2 CanvasPosition { get; set; }
    Action<syvelinIGui3dEveMapTemplateProController> onCloseClicked { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    void addItemToList(syvelinIGui3dBaseController controller, Vector2 position, Vector2 size);
}

// A panel that shows a map: each row placed on it at a position and size of its own.
public class syvelinGui3dEveMapTemplateProController : syvelinIGui3dEveMapTemplateProController
{
    readonly syvelinGui3dItem _item;
    public syvelinIGui3dItem item { get { return _item; } }
    public Vector2 CanvasSize { get; set; }
    public Vector2 CanvasPosition { get; set; }
    public readonly List<syvelinIGui3dBaseController> items = new List<syvelinIGui3dBaseController>();
    public Action<syvelinIGui3dEveMapTemplateProController> onCloseClicked { get; set; }
    public syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }

    public syvelinGui3dEveMapTemplateProController(GameObject gameObject)
    {
        _item = gameObject.AddComponent<syvelinGui3dItem>();
        _item.onTapCallback += () =>
        {
            if (onClickComponentCallback != null) onClickComponentCallback();
        };
    }

    // The panel holds rows only; an empty place is left out.
    public void addItemToList(syvelinIGui3dBaseController controller, Vector2 position, Vector2 size)
    {
        if (controller == null)
        {
            return;
        }
        controller.item.transform.parent = _item.transform;
        controller.item.transform.localPosition = position;
        controller.item.size = size;
        items.Add(controller);
    }

    // The user's tap on the panel's close button.
    public void TapClose()
    {
        if (_item.gameObject.activeInHierarchy && onCloseClicked != null) onCloseClicked(this);
    }

    public void Update()
    {
        _item.mesh.Update();
    }
}

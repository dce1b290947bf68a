/*
 * Binds an irrigation node and its zone switches to an irrigation row control. The node's value
 * holds a JSON list of GardenModel entries: opening the popup decodes it into one garden row per
 * entry, the add button appends a row built from a default model, and closing the popup serializes
 * the rows back into the node. Each garden row maps its selected zone index to a Switch, showing
 * that switch's on/off state and writing manual toggles back to it. A View change on any zone
 * refreshes that state on every row. Destroy must run to detach from the static edit-mode event,
 * the node and each zone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using syvelin.Eden;
using syvelin.Eden.SceneGraph;

public class irrigationMVController : IBaseMVController {

    Irrigation _irrigationNode;
    IEveClientController _eve;
    syvelinIGui3dEveIrrigationRowProController _irrigationGfx;
    msSceneController _msSceneController;
    public Irrigation IrrigationNode { get { return _irrigationNode; } }
    public IEveClientController Eve { get { return _eve; } }
    public syvelinIGui3dEveIrrigationRowProController IrrigationGfx { get { return _irrigationGfx; } }
    public syvelinIGui3dBaseController baseGfx { get { return _irrigationGfx; } }

    public string referenceID
    {
        get
        {
            if (_irrigationNode != null)
            {
                return _irrigationNode.reference;
            }
            return "-1";
        }
    }

    public Base nodeBase
    {
        get
        {
            return _irrigationNode;
        }
    }

    /// <summary>
    /// Node and control may be null, in which case only the edit-mode subscription is made.
    /// </summary>
    public irrigationMVController(Irrigation irrigationNode, IEveClientController eve, syvelinIGui3dEveIrrigationRowProController irrigationGfx, msSceneController msSceneController = null) {
        _irrigationNode = irrigationNode;
        _eve = eve;
        _irrigationGfx = irrigationGfx;
        _msSceneController = msSceneController;
        onChangeEditMode(msUtility.editMode);
        msUtility.onChangeEditMode += onChangeEditMode;
        if (_irrigationNode != null && _irrigationGfx != null) {
            _irrigationGfx.baseItemRow.boldText = _irrigationNode.boldText;
            _irrigationNode.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _irrigationNode.onValueChangeCallback += onValueChangeCallback;
            _irrigationNode.ComputeGuiBehaviour();
            _irrigationGfx.onClickComponentCallback += onBuildOptions;
            // Zone handlers are attached to the switches in zonesList at construction, and Destroy
            // detaches the switches it holds then.
            foreach (syvelin.Eden.SceneGraph.Switch s in _irrigationNode.zonesList)
            {
                s.onValueChangeCallback += onZoneValueChangeCallback;
            }

            _irrigationGfx.onIrrigationPopUpClose += delegate(syvelinIGui3dEveIrrigationRowProController sender) { 
                    // While the node waits for a response, closing the popup saves nothing.
                    if(!_irrigationNode.isWaitingResponse){
                    String data = GardenModel.ToJSON(sender.GetData());
 
                    _irrigationNode.SetValue(data);
                    syvelin.Console.WriteLine("save garden data: " + data);
                }
            };

            _irrigationGfx.onIrrigationPopUpClick += delegate(syvelinIGui3dEveIrrigationRowProController sender) {
                // Appends one row per decoded model to the control.
                List<GardenModel> models = GardenModel.FromJSON(_irrigationNode.value);

                foreach (GardenModel gardenModel in models)
                {
                    _irrigationGfx.AddNewGardenRow(createRowGarden(gardenModel));
                }
                    
            };

            _irrigationGfx.onAddRowClickedCallback += delegate {

                // A zero duration in the default model makes SetData receive true for its duration
                // flag.
                _irrigationGfx.AddNewGardenRow(createRowGarden(new GardenModel(0, 127, true, TimeSpan.Zero)));
            };
        }
    }

    public void Destroy()
    {
        msUtility.onChangeEditMode -= onChangeEditMode;
        if (_irrigationNode != null)
        {
            _irrigationNode.onValueChangeCallback -= onValueChangeCallback;
            _irrigationNode.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            foreach (syvelin.Eden.SceneGraph.Switch s in _irrigationNode.zonesList)
            {
                s.onValueChangeCallback -= onZoneValueChangeCallback;
            }

        }
        _eve = null;
        _irrigationNode = null;
        _irrigationGfx = null;
    }

    public void UpdatePresentation()
    {
        if (_irrigationGfx != null)
        {
            _irrigationGfx.Update();
        }
    }

    void onGuiBehaviourChangeCallback(Base sender)
    {
        _irrigationGfx.isHide = sender.isHide;
        _irrigationGfx.isDisable = sender.isDisable;
    }

    /// <summary>
    /// Only Model changes on the node are acted on; they are passed to the client controller for
    /// dispatch.
    /// </summary>
    void onValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        switch (eChanger)
        {

            case EChanger.Model:
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    /// <summary>
    /// On a zone View change, each row takes the key at its selectedZone in the dictionary's
    /// enumeration order and looks up the first switch with that reference. An index out of range
    /// or an unmatched reference throws, is caught and logged, and leaves that row as it was.
    /// </summary>
    void onZoneValueChangeCallback(Base sender, EChanger eChanger)
    {
        if (!isValid())
        {
            return;
        }

        switch (eChanger)
        {
            case EChanger.View:
                if (_irrigationGfx.garderRows != null)
                {
                    foreach (syvelinIGui3dRowGardenProController garden in _irrigationGfx.garderRows)
                    {
                        if (garden != null)
                        {
                            try
                            {
                                String zone = garden.zones.Keys.ToList()[garden.selectedZone];
                                Switch s = _irrigationNode.zonesList.Where((x) => x.reference == zone).First();
                                if (s != null)
                                {
                                    garden.manualState = s.value == 1;
                                }
                            }
                            catch (System.Exception ex)
                            {
                                syvelin.Console.WriteLine(ex.Message);
                            }

                        }
                    }
                }
                break;
            case EChanger.Model:
                // Model changes on a zone switch are dispatched for that switch, not for the
                // irrigation node.
                _eve.DispatchNodeValue(sender);
                break;
        }
    }

    void onChangeEditMode(EEditMode mode)
    {
        if (_irrigationGfx == null)
        {
            return;
        }
        // Same mapping as the camera controller: false for Info, Normal and Recording, true for
        // the timer and editing modes.
        switch (mode)
        {
            case EEditMode.Info:
                _irrigationGfx.isTimerMode = false;
                break;
            case EEditMode.Normal:
                _irrigationGfx.isTimerMode = false;
                break;
            case EEditMode.Recording:
                _irrigationGfx.isTimerMode = false;
                break;
            case EEditMode.Timer:
                _irrigationGfx.isTimerMode = true;
                break;
            case EEditMode.EditUI:
                _irrigationGfx.isTimerMode = true;
                break;
            case EEditMode.ForceTimer:
                _irrigationGfx.isTimerMode = true;
                break;
            case EEditMode.Favorites:
                _irrigationGfx.isTimerMode = true;
                break;
            case EEditMode.TimerCalendar:
                _irrigationGfx.isTimerMode = true;
                break;
        }
    }

    bool isValid()
    {
        return _irrigationGfx != null && _eve != null && _irrigationNode != null;
    }

    void onBuildOptions() {
        // Only EditUI builds an edit controller, whose remove action detaches the node and
        // refreshes the current scene node if one was given.
        switch (msUtility.editMode) { 
            case EEditMode.EditUI:
                editUIMVController ctrl = new editUIMVController(_irrigationNode, _irrigationGfx, true);
                ctrl.onRemoveClicked = delegate(editUIMVController sender)
                {
                    _irrigationNode.parent.RemoveChild(_irrigationNode);
                    if (_msSceneController != null)
                    {
                        _msSceneController.RefreshCurrentNode();
                    }
                };
                break;
        }
    }

    /// <summary>
    /// Builds one garden row for a model. Zone names and switches are collected in zonesList order,
    /// so the row's selectedZone index means the same zone in both. E.g. switches A, B, A give keys
    /// A and B, and zoneSwitches [A, B], so index 1 is B.
    /// </summary>
    syvelinIGui3dRowGardenProController createRowGarden(GardenModel model) {
        syvelinIGui3dRowGardenProController row = msFactory.CreateRowGarden("_gardenRow");
        Dictionary<string, string> zones = new Dictionary<string, string>();
        // The row's zone indexes follow this list, not zonesList, which may hold a reference twice.
        List<syvelin.Eden.SceneGraph.Switch> zoneSwitches = new List<syvelin.Eden.SceneGraph.Switch>();
        foreach (syvelin.Eden.SceneGraph.Switch s in _irrigationNode.zonesList){
            // The first Switch wins for a duplicated reference.
            if (!zones.ContainsKey(s.reference))
            {
                zones.Add(s.reference, s.name);
                zoneSwitches.Add(s);
            }
        }

        row.zones = zones;
        IconModel icon = IconModel.DeleteIcon;
        icon.IconTextureColor = UnityEngine.Color.white;
        icon.IconSelectedTextureColor = UnityEngine.Color.white;
        row.onDeleteClicked = delegate(syvelinIGui3dRowGardenProController sender)
        {
            // Deleting a row only removes it from the control; the node keeps its value until the
            // popup close handler saves.
            _irrigationGfx.RemoveGardenRow(sender);
        };
        // SetData gets the model, whether its duration is zero, and whether the node times in
        // minutes, before the zone handlers are attached.
        row.SetData(model, model.duration == TimeSpan.Zero, (_irrigationNode.timingType == EIrrigationTimingType.Minutes));

        row.onZoneChange = delegate(syvelinIGui3dRowGardenProController sender)
        {
            // An index outside the row's zones shows the zone as off.
            if (sender.selectedZone >= 0 && zoneSwitches.Count > sender.selectedZone)
            {
                sender.manualState = zoneSwitches[sender.selectedZone].value == 1;
            }
            else {
                sender.manualState = false;
            }
        };

        row.onManualStateStateChange += delegate(syvelinIGui3dRowGardenProController sender)
        {
            if (sender.selectedZone >= 0 && zoneSwitches.Count > sender.selectedZone)
            {
                // Writes 1 or 0 to the selected zone's switch; with no valid zone, the toggle
                // changes nothing on the node.
                zoneSwitches[sender.selectedZone].SetValue((sender.manualState ? (byte)1 : (byte)0));
            } 
        };

        // The initial state follows the same rule as onZoneChange, applied directly to the new
        // row.
        if (row.selectedZone >= 0 && zoneSwitches.Count > row.selectedZone)
        {
            row.manualState = zoneSwitches[row.selectedZone].value == 1;
        }
        else
        {
            row.manualState = false;
        }
        return row;
    }

}

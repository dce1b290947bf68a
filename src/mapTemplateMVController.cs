/*
 * Builds and drives a panel that shows a map template's components as positioned icon rows,
 * pairing each component node with a row made by msFactory and a per-type child controller that
 * keeps node and row in step. The constructor wires the template node's events and sizes the panel
 * canvas from the container's size and position. It then creates one row per component through
 * CreateGfxComponent, places each row relative to the container origin, and hides the panel. The
 * panel becomes visible again through the node's open-selected event, or through a UI-side change
 * of its ShowComponent pulse when that pulse holds 1. Child controllers collect in mvcList, and
 * Destroy detaches the node events, destroys every child through Clean and drops the node,
 * client-controller and panel references.
 */
using syvelin.Eden.SceneGraph;
using syvelin.Unity;
using QRCode;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Implements IBaseMVController for a MapTemplate node. Unlike the per-component controllers it
/// creates, it owns a list of child controllers, one per successfully built component row, and its
/// Clean ends their lifetimes.
/// </summary>
class mapTemplateMVController : IBaseMVController
{
    /// <summary>
    /// The template node this panel mirrors. It is null when the constructor received null and
    /// again after Destroy; isValid and the event handlers test for that before acting.
    /// </summary>
    syvelin.Eden.SceneGraph.MapTemplate _node;
    /// <summary>
    /// Client-side controller passed unchanged to every child controller.
    /// onShowComponentValueChangeCallback uses it to dispatch the ShowComponent node's value when
    /// the change comes from the model side.
    /// </summary>
    syvelin.Eden.IEveClientController _eve;
    public syvelin.Eden.IEveClientController Eve
    {
        get { return _eve; }
    }

    /// <summary>
    /// The panel's graphics controller. The constructor writes its canvas size and position and
    /// adds each component row to it, and its item.gameObject is switched on and off to show or
    /// hide the whole panel.
    /// </summary>
    syvelinIGui3dEveMapTemplateProController _baseGfx;    
    public syvelinIGui3dEveMapTemplateProController BaseGfx
    {
        get { return _baseGfx; }
    }
    /// <summary>
    /// Returns the same object as BaseGfx, typed as the common base controller so that code holding
    /// only an IBaseMVController can reach it; both properties return null after Destroy.
    /// </summary>
    public syvelinIGui3dBaseController baseGfx
    {
        get { return _baseGfx; }
    }
    /// <summary>
    /// Yields the node's reference, or "-1" when there is no node, which is always the case once
    /// Destroy has run.
    /// </summary>
    public string referenceID
    {
        get { return (_node != null) ? _node.reference : "-1"; }
    }

    /// <summary>
    /// Gives the template node typed as its scene-graph base, and null once Destroy has run.
    /// </summary>
    public syvelin.Eden.SceneGraph.Base nodeBase
    {
        get
        {
            return _node;
        }
    }

    /// <summary>
    /// Child controllers created by CreateGfxComponent, one per successfully built row; error rows
    /// add no entry. Clean destroys each entry and then replaces the list with a new one.
    /// </summary>
    List<IBaseMVController> mvcList = new List<IBaseMVController>();

    /// <summary>
    /// Optional scene controller that may stay null. It is passed to the combo and web child
    /// controllers, and onBuildOptions uses it to refresh the current node after a remove from the
    /// edit UI.
    /// </summary>
    msSceneController _msSceneController = null;
    /// <summary>
    /// Resource lookup for every icon texture. CreateGfxComponent receives it as a parameter and
    /// also hands it to the combo, slider, remote-scenario and RGB-light child controllers.
    /// </summary>
    syvelin.Unity.ResourcesManager m_resourcesManager;

    syvelin.Eden.SceneGraph.Icon containerIcon;

    /// <summary>
    /// All wiring happens only when both node and baseGfx are non-null; otherwise the constructor
    /// just stores the references, and a later Destroy only runs Clean on the empty list.
    /// Exceptions thrown while wiring are not caught here, apart from those handled inside
    /// CreateGfxComponent.
    /// </summary>
    public mapTemplateMVController(MapTemplate node, syvelin.Eden.IEveClientController eve, syvelinIGui3dEveMapTemplateProController baseGfx, syvelin.Unity.ResourcesManager resourcesManager, msSceneController msSceneController = null)
    {
        // The references are stored before any null test, so the properties report whatever was
        // passed in, and referenceID gives "-1" for a null node.
        _node = node;
        _eve = eve;
        _baseGfx = baseGfx;

        _msSceneController = msSceneController;
        m_resourcesManager = resourcesManager;

        // This is the container's own first icon, not a component's. It is handed unchanged to
        // every rgbLightMVController built below; a container without icons hands on null.
        if (node != null && node.icons.Count > 0)
        {
            containerIcon = node.icons[0];
        }

        if (_node != null && baseGfx != null)
        {
            // The handler is subscribed before ComputeGuiBehaviour runs, so any callback raised
            // during that first computation reaches it. Destroy removes this subscription, the
            // onOpenSelected one and the ShowComponent one.
            _node.onGuiBehaviourChangeCallback += onGuiBehaviourChangeCallback;
            _node.ComputeGuiBehaviour();

            // The canvas takes the container's width and height unchanged. The container position
            // becomes the canvas position and, in the loop below, the origin from which every
            // component position is measured.
            _baseGfx.CanvasSize = new Vector2(node.ContainerSize.w, node.ContainerSize.h);
	        _baseGfx.CanvasPosition = new Vector2(node.ContainerPosition.x, node.ContainerPosition.y);
            // Closing only deactivates the panel's game object. Nothing is destroyed and the node
            // keeps its subscriptions, so OpenMapTemplateFromDelegate or a ShowComponent pulse of
            // 1 can show the same panel again.
            _baseGfx.onCloseClicked += (syvelinIGui3dEveMapTemplateProController sender) =>
            {
                sender.item.gameObject.SetActive(false);  
                             
            };
            // A click on a component row goes to onBuildOptions, which acts only while
            // msUtility.editMode is EditUI.
            _baseGfx.onClickComponentCallback += onBuildOptions;

	        // ShowComponent may be null; without it, the panel can still be shown through
	        // onOpenSelected.
	        if(node.ShowComponent != null)
	        {
                node.ShowComponent.onValueChangeCallback += onShowComponentValueChangeCallback;
	        }	        

	        node.onOpenSelected += OpenMapTemplateFromDelegate;

	        for(int i = 0; i < node.Components.Count; i++)
	        {
                // Rows are added in the order of node.Components. Each row's position is the
                // component's position minus the container position, so a container at (100, 50)
                // and a component at (130, 80) give (30, 30). The size comes from the component's
                // first icon. The row is built first, so for a component with an empty icons list
                // the row and its child controller already exist when icons[0] throws, and the
                // exception leaves the constructor. For an eType that no case handles,
                // CreateGfxComponent returns null, and that null is passed to addItemToList.
                _baseGfx.addItemToList(CreateGfxComponent(node.Components[i], m_resourcesManager), new Vector2(node.Components[i].position.x - node.ContainerPosition.x, node.Components[i].position.y - node.ContainerPosition.y), new Vector2(node.Components[i].icons[0].size.w, node.Components[i].icons[0].size.h));
	        }	        
	        
	        // The panel starts hidden once every row is added. It stays inactive until
	        // OpenMapTemplateFromDelegate or onShowComponentValueChangeCallback activates it.
	        _baseGfx.item.gameObject.SetActive(false);	        
        }
    }

    /// <summary>
    /// The node events are detached before Clean destroys the children, and the fields are nulled
    /// last. After that, isValid returns false and the handlers that test it return early. A second
    /// call finds _node null and an empty mvcList, so it only reassigns the fields.
    /// </summary>
    public void Destroy()
    {
        if (_node != null)
        {
            _node.onGuiBehaviourChangeCallback -= onGuiBehaviourChangeCallback;
            _node.onOpenSelected -= OpenMapTemplateFromDelegate;
            // The ShowComponent subscription is removed under the same non-null test the
            // constructor used to add it.
            if (_node.ShowComponent != null)
            {
                _node.ShowComponent.onValueChangeCallback -= onShowComponentValueChangeCallback;
            }
        }

        Clean();

        _eve = null;
        _node = null;
        _baseGfx = null;
    }

    /// <summary>
    /// Forwards an update to the panel controller; it does nothing when no panel was given or after
    /// Destroy.
    /// </summary>
    public void UpdatePresentation()
    {
        if (_baseGfx != null)
            _baseGfx.Update();
    }

    void onGuiBehaviourChangeCallback(syvelin.Eden.SceneGraph.Base sender)
    {

    }

    /// <summary>
    /// True only while the panel controller, the client controller and the node are all set;
    /// Destroy nulls all three.
    /// </summary>
    bool isValid()
    {
        return (_baseGfx != null && _eve != null && _node != null);
    }

    /// <summary>
    /// Runs on a component click. In EditUI mode it creates an editUIMVController over this
    /// template node and its panel and gives it a remove action; every other edit mode does
    /// nothing. The editUIMVController is neither stored in a field nor added to mvcList, so Clean
    /// does not destroy it.
    /// </summary>
    void onBuildOptions()
    {
        switch (msUtility.editMode)
        {
            case EEditMode.EditUI:
              {
                    var vMVC = new editUIMVController(_node, _baseGfx, true);
                    // Removing detaches the template node from its parent node, and then the scene
                    // controller, when one was given, refreshes its current node. The handler does
                    // not call Destroy on this controller.
                    vMVC.onRemoveClicked = (editUIMVController sender) =>
                    {
                        _node.parent.RemoveChild(_node);
                        if (_msSceneController != null)
                        {
                            _msSceneController.RefreshCurrentNode();
                        }
                    };
                }
                break;
            
        }
    }

    /// <summary>
    /// Each child's Destroy runs in list order, and only then is the list replaced.
    /// </summary>
    void Clean()
    {
        if (mvcList != null)
        {
            foreach (IBaseMVController item in mvcList)
            {
                item.Destroy();
            }
        }

        // Assigning a new list rather than clearing the old one also restores mvcList if it was
        // null, so later CreateGfxComponent calls can add to it.
        mvcList = new List<IBaseMVController>();
    }

    /// <summary>
    /// Builds the row for one component node, chosen by node.eType, and registers the row's child
    /// controller in mvcList. Each case follows the same steps: msFactory makes the row, the node
    /// is cast to its concrete type, icons are built from node.icons, the row is styled, and a
    /// child controller is created over the node and the row. An exception inside a case destroys
    /// that case's partly built row, logs the case name and returns msFactory.CreateErrorRow
    /// instead. An eType with no case leaves the result null.
    /// </summary>
    syvelinIGui3dBaseController CreateGfxComponent(syvelin.Eden.SceneGraph.Base node, ResourcesManager m_resources)
    {
        syvelinIGui3dBaseController baseGfx = null;

        // The outer try catches what the per-case handlers do not. Examples are a null node
        // failing at node.eType, an exception from CreateErrorRow inside a case's catch, or one
        // from the common styling step after the switch. Such errors are logged through Debug.Log,
        // and the method returns whatever baseGfx held at that moment, possibly null.
        try
        {
            switch (node.eType)
            {
                // Combo rows take no icon. The cast follows the row's creation, so a node of the
                // wrong type fails with the row already made, and the catch destroys it. The combo
                // child controller also receives the resources, the scene controller and true.
                case EType.Combo:
                {
                    syvelinIGui3dEveRowDropDownProController comboRow = null;
                    try
                    {
                        comboRow = msFactory.CreateDropDown(node.name);
                        comboRow.baseItemRow.ignoreOptions = true;
                        syvelin.Eden.SceneGraph.Combo combo = (syvelin.Eden.SceneGraph.Combo)node;                        
                        comboRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        comboRow.baseItemRow.isMapStyle = true;
                        // withoutBackground follows the node's disableCircle flag; most cases
                        // below repeat this assignment.
                        comboRow.baseItemRow.withoutBackground = node.disableCircle;

                        comboRow.text.text = node.name;
                        comboRow.text.Update();

                        // baseGfx is set before the child controller is built. If
                        // comboMVController throws, the catch destroys this row and puts the error
                        // row in baseGfx.
                        baseGfx = comboRow;

                        comboMVController comboMVC = new comboMVController(combo, _eve, comboRow, m_resources, _msSceneController, true);
                        mvcList.Add(comboMVC);                        
                    }
                    catch (Exception e)
                    {
                        // The null test is needed because the factory call itself may throw before
                        // the row variable is assigned. When a row exists, its game object is
                        // destroyed before the error row replaces it.
                        if (comboRow != null)
                        {
                            GameObject.Destroy(comboRow.item.gameObject);
                            comboRow = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Combo]: " + e.Message);
                        // The error row takes the component's place in the panel, but no child
                        // controller is created for it, so mvcList then holds fewer entries than
                        // the panel has rows.
                        baseGfx = msFactory.CreateErrorRow();
                    }
                    break;
                }
                // InfoColor uses only icons[0], for both texture slots of its single IconModel.
                // With enableColors false, the first colour is white and the second is the skin
                // selection colour. With it true, both take the icon's colour, so a colour of
                // (255, 128, 0, 255) becomes Color32(255, 128, 0, 255) in both slots.
                case EType.InfoColor:
                {
                    syvelinIGui3dEveRowInfoColorProController infoColorRow = null;
                    try
                    {
                        infoColorRow = msFactory.CreateInfoColor(node.name);
                        InfoColor infoColor = (InfoColor)node;
                        infoColorRow.baseItemRow.ignoreOptions = true;

                        IconModel icon = new IconModel();                        
                        Texture2D sourceOn = m_resources.GetTexture2D(infoColor.icons[0].srcId);
                        Texture2D sourceOff = m_resources.GetTexture2D(infoColor.icons[0].srcId);
                        // textureTransform.size and offset are read as two-element arrays. The
                        // two-argument Vector3 constructor sets z to 0, so a size of [0.5, 0.25]
                        // becomes (0.5, 0.25, 0).
                        Vector3 sizeOn = new Vector3(infoColor.icons[0].textureTransform.size[0], infoColor.icons[0].textureTransform.size[1]);
                        Vector3 offsetOn = new Vector3(infoColor.icons[0].textureTransform.offset[0], infoColor.icons[0].textureTransform.offset[1]);
                        Vector3 sizeOff = new Vector3(infoColor.icons[0].textureTransform.size[0], infoColor.icons[0].textureTransform.size[1]);
                        Vector3 offsetOff = new Vector3(infoColor.icons[0].textureTransform.offset[0], infoColor.icons[0].textureTransform.offset[1]);
                        Color32 ColorOn = Color.white;
                        Color32 ColorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (infoColor.icons[0].enableColors)
                        {
                            ColorOn = new Color32(infoColor.icons[0].color.r, infoColor.icons[0].color.g, infoColor.icons[0].color.b, infoColor.icons[0].color.a);
                            ColorOff = new Color32(infoColor.icons[0].color.r, infoColor.icons[0].color.g, infoColor.icons[0].color.b, infoColor.icons[0].color.a);
                        }
                        icon.Init(sourceOn, sizeOn, offsetOn, ColorOn, sourceOff, sizeOff, offsetOff, ColorOff);                    
                    
                        // The icon is set with a second argument of 0.75f; no other case passes a
                        // second value to SetIcon with a single icon.
                        infoColorRow.SetIcon(icon, 0.75f);
                        infoColorRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        infoColorRow.baseItemRow.isMapStyle = true;
                        infoColorRow.text.text = node.name;
                        infoColorRow.text.Update();

                        // The child controller is created only after the row is fully styled. If
                        // its constructor throws, the catch destroys the row and nothing is added
                        // to mvcList.
                        infoColorMVController infoColorMVC = new infoColorMVController(infoColor, _eve, infoColorRow);
                        mvcList.Add(infoColorMVC);

                        baseGfx = infoColorRow;                     
                    }
                    catch (Exception e)
                    {
                        if (infoColorRow != null)
                        {
                            GameObject.Destroy(infoColorRow.item.gameObject);
                            infoColorRow = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoColor]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }
                    break;
                }
                // InfoText rows carry no icon. Only the background colour, the map style, the
                // circle flag and the name text are set before the child controller is attached.
                case EType.InfoText:
                {
                    syvelinIGui3dEveRowInfoColorTextProController infoColorTextController = null;
                    try
                    {
                        infoColorTextController = msFactory.CreateInfoColorText(node.name);
                        InfoText infoText = (InfoText)node;
                        infoColorTextController.baseItemRow.ignoreOptions = true;
                        infoColorTextController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        infoColorTextController.baseItemRow.isMapStyle = true;
                        infoColorTextController.baseItemRow.withoutBackground = node.disableCircle;
                        infoColorTextController.text.text = node.name;
                        infoColorTextController.text.Update();

                        infoTextMVController infoTextMVC = new infoTextMVController(infoText, _eve, infoColorTextController);
                        mvcList.Add(infoTextMVC);

                        baseGfx = infoColorTextController;
                    }
                    catch (Exception e)
                    {
                        if (infoColorTextController != null)
                        {
                            GameObject.Destroy(infoColorTextController.item.gameObject);
                            infoColorTextController = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [InfoText]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }
                    break;
                }
                // Info rows are built the same way as InfoText rows, without an icon, and are
                // paired with an infoMVController.
                case EType.Info:
                {
                    syvelinIGui3dEveRowInfoProController infoRow = null;
                    try
                    {
                        infoRow = msFactory.CreateInfo(node.name);
                        Info info = (Info)node;
                        infoRow.baseItemRow.ignoreOptions = true;
                        infoRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        infoRow.baseItemRow.isMapStyle = true;
                        infoRow.baseItemRow.withoutBackground = node.disableCircle;
                        infoRow.text.text = node.name;
                        infoRow.text.Update();

                        infoMVController infoMVC = new infoMVController(info, _eve, infoRow);
                        mvcList.Add(infoMVC);

                        baseGfx = infoRow;
                    }
                    catch (Exception e)
                    {
                        if (infoRow != null)
                        {
                            GameObject.Destroy(infoRow.item.gameObject);
                            infoRow = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Info]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }                        
                    break;
                }
                // Lock needs at least two icons. icons[0] supplies the first texture, size, offset
                // and colour, and icons[1] supplies the second. Each colour changes only when its
                // own icon has enableColors set, so a coloured icons[0] and an uncoloured icons[1]
                // give the icon colour first and the skin selection colour second. With fewer than
                // two icons, the indexing throws, and the catch swaps in the error row.
                case EType.Lock:
                {
                    syvelinIGui3dEveRowLockProController lockRow = null;
                    try
                    {
                        lockRow = msFactory.CreateLock(node.name);
                        Lock lockNode = (Lock)node;
                        lockRow.baseItemRow.ignoreOptions = true;

                        IconModel icon = new IconModel();
                        Texture2D sourceOn = m_resources.GetTexture2D(lockNode.icons[0].srcId);
                        Texture2D sourceOff = m_resources.GetTexture2D(lockNode.icons[1].srcId);
                        Vector3 sizeOn = new Vector3(lockNode.icons[0].textureTransform.size[0], lockNode.icons[0].textureTransform.size[1]);
                        Vector3 offsetOn = new Vector3(lockNode.icons[0].textureTransform.offset[0], lockNode.icons[0].textureTransform.offset[1]);
                        Vector3 sizeOff = new Vector3(lockNode.icons[1].textureTransform.size[0], lockNode.icons[1].textureTransform.size[1]);
                        Vector3 offsetOff = new Vector3(lockNode.icons[1].textureTransform.offset[0], lockNode.icons[1].textureTransform.offset[1]);
                        Color32 ColorOn = Color.white;
                        Color32 ColorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (lockNode.icons[0].enableColors)
                        {
                            ColorOn = new Color32(lockNode.icons[0].color.r, lockNode.icons[0].color.g, lockNode.icons[0].color.b, lockNode.icons[0].color.a);
                        }
                        if (lockNode.icons[1].enableColors)
                        {
                            ColorOff = new Color32(lockNode.icons[1].color.r, lockNode.icons[1].color.g, lockNode.icons[1].color.b, lockNode.icons[1].color.a);
                        }
                        icon.Init(sourceOn, sizeOn, offsetOn, ColorOn, sourceOff, sizeOff, offsetOff, ColorOff);
                        lockRow.SetIcon(icon);
                        lockRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        lockRow.baseItemRow.isMapStyle = true;
                        lockRow.baseItemRow.withoutBackground = node.disableCircle;
                        // The Lock case does not assign text.text; text.Update runs on the text as
                        // CreateLock left it.
                        lockRow.text.Update();

                        lockMVController lockMVC = new lockMVController(lockNode, _eve, lockRow);
                        mvcList.Add(lockMVC);

                        baseGfx = lockRow;
                    }
                    catch (Exception e)
                    {
                        if (lockRow != null)
                        {
                            GameObject.Destroy(lockRow.item.gameObject);
                            lockRow = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Lock]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }
                    break;
                }
                // Pulse builds its icon exactly as Lock does, from icons[0] and icons[1], and also
                // writes the node name into the row text.
                case EType.Pulse:
                {
                    syvelinIGui3dEveRowPulseProController pulseRow = null;
                    try
                    {
                        pulseRow = msFactory.CreatePulse(node.name);
                        pulseRow.baseItemRow.ignoreOptions = true;
                        syvelin.Eden.SceneGraph.Pulse pulse = (syvelin.Eden.SceneGraph.Pulse)node;

                        IconModel icon = new IconModel();                        
                        Texture2D sourceOn = m_resources.GetTexture2D(pulse.icons[0].srcId);
                        Texture2D sourceOff = m_resources.GetTexture2D(pulse.icons[1].srcId);
                        Vector3 sizeOn = new Vector3(pulse.icons[0].textureTransform.size[0], pulse.icons[0].textureTransform.size[1]);
                        Vector3 offsetOn = new Vector3(pulse.icons[0].textureTransform.offset[0], pulse.icons[0].textureTransform.offset[1]);
                        Vector3 sizeOff = new Vector3(pulse.icons[1].textureTransform.size[0], pulse.icons[1].textureTransform.size[1]);
                        Vector3 offsetOff = new Vector3(pulse.icons[1].textureTransform.offset[0], pulse.icons[1].textureTransform.offset[1]);
                        Color32 ColorOn = Color.white;
                        Color32 ColorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (pulse.icons[0].enableColors)
                        {
                            ColorOn = new Color32(pulse.icons[0].color.r, pulse.icons[0].color.g, pulse.icons[0].color.b, pulse.icons[0].color.a);
                        }
                        if (pulse.icons[1].enableColors)
                        {
                            ColorOff = new Color32(pulse.icons[1].color.r, pulse.icons[1].color.g, pulse.icons[1].color.b, pulse.icons[1].color.a);
                        }
                        icon.Init(sourceOn, sizeOn, offsetOn, ColorOn, sourceOff, sizeOff, offsetOff, ColorOff);                    
                    
                    
                        pulseRow.SetIcon(icon);
                        pulseRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        pulseRow.baseItemRow.isMapStyle = true;
                        pulseRow.baseItemRow.withoutBackground = node.disableCircle;
                        pulseRow.text.text = node.name;
                        pulseRow.text.Update();

                        pulseMVController pulseMVC = new pulseMVController(pulse, _eve, pulseRow);
                        mvcList.Add(pulseMVC);

                        baseGfx = pulseRow;
                    }
                    catch (Exception e)
                    {
                        if (pulseRow != null)
                        {
                            GameObject.Destroy(pulseRow.item.gameObject);
                            pulseRow = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Pulse]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }                        
                    break;
                }
                // Scenario takes both texture slots and both colours from icons[0]. The colour
                // handling matches InfoColor, but SetIcon receives no second argument.
                case EType.Scenario:
                {
                    syvelinIGui3dEveRowScenarioProController scenarioRow = null;
                    try
                    {
                        scenarioRow = msFactory.CreateScenario(node.name);
                        scenarioRow.baseItemRow.ignoreOptions = true;
                        syvelin.Eden.SceneGraph.Scenario scenario = (syvelin.Eden.SceneGraph.Scenario)node;

                        IconModel icon = new IconModel();
                        Texture2D sourceOn = m_resources.GetTexture2D(scenario.icons[0].srcId);
                        Texture2D sourceOff = m_resources.GetTexture2D(scenario.icons[0].srcId);
                        Vector3 sizeOn = new Vector3(scenario.icons[0].textureTransform.size[0], scenario.icons[0].textureTransform.size[1]);
                        Vector3 offsetOn = new Vector3(scenario.icons[0].textureTransform.offset[0], scenario.icons[0].textureTransform.offset[1]);
                        Vector3 sizeOff = new Vector3(scenario.icons[0].textureTransform.size[0], scenario.icons[0].textureTransform.size[1]);
                        Vector3 offsetOff = new Vector3(scenario.icons[0].textureTransform.offset[0], scenario.icons[0].textureTransform.offset[1]);
                        Color32 ColorOn = Color.white;
                        Color32 ColorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (scenario.icons[0].enableColors)
                        {
                            ColorOn = new Color32(scenario.icons[0].color.r, scenario.icons[0].color.g, scenario.icons[0].color.b, scenario.icons[0].color.a);
                            ColorOff = new Color32(scenario.icons[0].color.r, scenario.icons[0].color.g, scenario.icons[0].color.b, scenario.icons[0].color.a);
                        }
                        icon.Init(sourceOn, sizeOn, offsetOn, ColorOn, sourceOff, sizeOff, offsetOff, ColorOff);                    
                    
                        scenarioRow.SetIcon(icon);
                        scenarioRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        scenarioRow.baseItemRow.isMapStyle = true;
                        scenarioRow.baseItemRow.withoutBackground = node.disableCircle;
                        scenarioRow.text.text = node.name;
                        scenarioRow.text.Update();

                        scenarioMVController scenarioMVC = new scenarioMVController(scenario, _eve, scenarioRow);
                        mvcList.Add(scenarioMVC);

                        baseGfx = scenarioRow;
                    }
                    catch (Exception e)
                    {
                        if (scenarioRow != null)
                        {
                            GameObject.Destroy(scenarioRow.item.gameObject);
                            scenarioRow = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Scenario]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }                        
                    break;
                }
                // Seeker builds two IconModels. iconStop uses icons[0] in both of its slots, and
                // iconStart uses icons[1] in both of its slots, so a seeker with fewer than two
                // icons throws and gets the error row.
                case EType.Seeker:
                {

                    syvelinIGui3dEveRowSeekerProController seekerController = null;
                    try
                    {
                        seekerController = msFactory.CreateSeeker(node.name);
                        seekerController.baseItemRow.ignoreOptions = true;
                        syvelin.Eden.SceneGraph.Seeker seeker = (syvelin.Eden.SceneGraph.Seeker)node;

                        IconModel iconStop = new IconModel();
                        IconModel iconStart = new IconModel();
                        Texture2D sourceStop = m_resources.GetTexture2D(seeker.icons[0].srcId);
                        Texture2D sourceStart = m_resources.GetTexture2D(seeker.icons[0].srcId);
                        Vector3 sizeStop = new Vector3(seeker.icons[0].textureTransform.size[0], seeker.icons[0].textureTransform.size[1]);
                        Vector3 offsetStop = new Vector3(seeker.icons[0].textureTransform.offset[0], seeker.icons[0].textureTransform.offset[1]);
                        Vector3 sizeStart = new Vector3(seeker.icons[0].textureTransform.size[0], seeker.icons[0].textureTransform.size[1]);
                        Vector3 offsetStart = new Vector3(seeker.icons[0].textureTransform.offset[0], seeker.icons[0].textureTransform.offset[1]);
                        Color32 ColorStop = Color.white;
                        Color32 ColorStart = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (seeker.icons[0].enableColors)
                        {
                            ColorStop = new Color32(seeker.icons[0].color.r, seeker.icons[0].color.g, seeker.icons[0].color.b, seeker.icons[0].color.a);
                            ColorStart = new Color32(seeker.icons[0].color.r, seeker.icons[0].color.g, seeker.icons[0].color.b, seeker.icons[0].color.a);
                        }
                        iconStop.Init(sourceStop, sizeStop, offsetStop, ColorStop, sourceStart, sizeStart, offsetStart, ColorStart);

                        Texture2D sourceSet = m_resources.GetTexture2D(seeker.icons[1].srcId);
                        Texture2D sourceSetSelected = m_resources.GetTexture2D(seeker.icons[1].srcId);
                        Vector3 sizeSet = new Vector3(seeker.icons[1].textureTransform.size[0], seeker.icons[1].textureTransform.size[1]);
                        Vector3 offsetSet = new Vector3(seeker.icons[1].textureTransform.offset[0], seeker.icons[1].textureTransform.offset[1]);
                        Vector3 sizeSetSelected = new Vector3(seeker.icons[1].textureTransform.size[0], seeker.icons[1].textureTransform.size[1]);
                        Vector3 offsetSetSelected = new Vector3(seeker.icons[1].textureTransform.offset[0], seeker.icons[1].textureTransform.offset[1]);
                        // ColorStop and ColorStart are reset to white and the skin selection
                        // colour before icons[1] is read. The second IconModel's colours therefore
                        // depend only on icons[1].enableColors and carry nothing over from
                        // icons[0].
                        ColorStop = Color.white;
                        ColorStart = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (seeker.icons[1].enableColors)
                        {
                            ColorStop = new Color32(seeker.icons[1].color.r, seeker.icons[1].color.g, seeker.icons[1].color.b, seeker.icons[1].color.a);
                            ColorStart = new Color32(seeker.icons[1].color.r, seeker.icons[1].color.g, seeker.icons[1].color.b, seeker.icons[1].color.a);
                        }
                        iconStart.Init(sourceSet, sizeSet, offsetSet, ColorStop, sourceSetSelected, sizeSetSelected, offsetSetSelected, ColorStart);
                    
                        seekerController.SetIcon(iconStop, iconStart);
                        seekerController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        seekerController.baseItemRow.isMapStyle = true;
                        seekerController.baseItemRow.withoutBackground = node.disableCircle;
                        seekerController.text.text = node.name;
                        seekerController.text.Update();

                        seekerMVController seekerMVC = new seekerMVController(seeker, _eve, seekerController);
                        mvcList.Add(seekerMVC);

                        baseGfx = seekerController;
                    }
                    catch (Exception e)
                    {
                        if (seekerController != null)
                        {
                            GameObject.Destroy(seekerController.item.gameObject);
                            seekerController = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Seeker]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }
                    break;
                }
                // Shutter icons are taken by position: 0 for open, 1 for stop, 2 for close. Each
                // state's second texture is looked up under the icon's srcId with "_selected"
                // appended, so an srcId of "a" loads "a" and "a_selected". The first colour is
                // always white. The second is the icon colour when enableColors is set, and
                // otherwise the skin's eveSelectionColor rather than the selectionColor the other
                // cases use.
                case EType.Shutter:
                {
                    syvelinIGui3dEveRowShutterProController shutterController = null;
                    try
                    {
                        shutterController = msFactory.CreateShutter(node.name);
                        shutterController.baseItemRow.ignoreOptions = true;
                        //Open,Stop,Close
                        IconModel iconOpen = null;
                        IconModel iconStop = null;
                        IconModel iconClose = null;

                        syvelin.Eden.SceneGraph.Shutter shutter = (syvelin.Eden.SceneGraph.Shutter)node;

                        List<syvelin.Eden.SceneGraph.Icon> icons = shutter.icons;
                        // The loop acts only on indices 0 to 2 and ignores any further icons. A
                        // shutter with fewer than three icons leaves the missing IconModels null,
                        // and they reach SetIcons as null.
                        for (int i = 0; i < icons.Count; i++)
                        {
                            if (i == 0)//Open
                            {
                                iconOpen = new IconModel();
                                // The two branches differ only in their last argument, the colour
                                // of the "_selected" state.
                                if (icons[i].enableColors)
                                    iconOpen.Init(m_resources.GetTexture2D(icons[i].srcId), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(icons[i].srcId + "_selected"), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), new Color32(icons[i].color.r, icons[i].color.g, icons[i].color.b, icons[i].color.a));
                                else
                                    iconOpen.Init(m_resources.GetTexture2D(icons[i].srcId), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(icons[i].srcId + "_selected"), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor);                            
                            }
                            else if (i == 2)//Close
                            {
                                iconClose = new IconModel();
                                if (icons[i].enableColors)
                                    iconClose.Init(m_resources.GetTexture2D(icons[i].srcId), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(icons[i].srcId + "_selected"), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), new Color32(icons[i].color.r, icons[i].color.g, icons[i].color.b, icons[i].color.a));
                                else
                                    iconClose.Init(m_resources.GetTexture2D(icons[i].srcId), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(icons[i].srcId + "_selected"), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor);
                            }
                            else if (i == 1)//Stop
                            {
                                iconStop = new IconModel();
                                if (icons[i].enableColors)
                                    iconStop.Init(m_resources.GetTexture2D(icons[i].srcId), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(icons[i].srcId + "_selected"), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), new Color32(icons[i].color.r, icons[i].color.g, icons[i].color.b, icons[i].color.a));
                                else
                                    iconStop.Init(m_resources.GetTexture2D(icons[i].srcId), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), Color.white, m_resources.GetTexture2D(icons[i].srcId + "_selected"), new Vector3(icons[i].textureTransform.size[0], icons[i].textureTransform.size[1]), new Vector3(icons[i].textureTransform.offset[0], icons[i].textureTransform.offset[1]), syvelin.Unity.Gui.System.skin.eveSelectionColor);
                            }
                        }
                    
                        // The shutter's value sets the row's initial state: Stop maps to center,
                        // Close to left and Open to right, and any other value falls back to
                        // center.
                        if (shutter.value == EShutterValue.Stop)
                        {
                            shutterController.SetIcons(iconOpen, iconStop, iconClose, EShutterState.center);
                        }
                        else if (shutter.value == EShutterValue.Close)
                        {
                            shutterController.SetIcons(iconOpen, iconStop, iconClose, EShutterState.left);
                        }
                        else if (shutter.value == EShutterValue.Open)
                        {
                            shutterController.SetIcons(iconOpen, iconStop, iconClose, EShutterState.right);            
                        }
                        else
                        {
                            shutterController.SetIcons(iconOpen, iconStop, iconClose, EShutterState.center);
                        }
                    
                        shutterController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        shutterController.baseItemRow.isMapStyle = true;
                        shutterController.baseItemRow.withoutBackground = node.disableCircle;
                        shutterController.text.text = node.name;
                        shutterController.text.Update();

                        shutterMVController shutterMVC = new shutterMVController(shutter, _eve, shutterController);
                        mvcList.Add(shutterMVC);

                        baseGfx = shutterController;
                    }
                    catch (Exception e)
                    {
                        if (shutterController != null)
                        {
                            GameObject.Destroy(shutterController.item.gameObject);
                            shutterController = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Shutter]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }
                    break;
                }
                // Slider rows get no icon. zHeigthNumericPad is set to -1.5f, as in the thermostat
                // and tuner rows, and the slider child controller also receives the resources.
                case EType.Slider:
                {
                    syvelinIGui3dEveRowSliderProController sliderRow = null;
                    try
                    {
                        sliderRow = msFactory.CreateSlider(node.name);
                        Slider slider = (Slider)node;
                        sliderRow.baseItemRow.ignoreOptions = true;
                        sliderRow.zHeigthNumericPad = -1.5f;
                        sliderRow.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        sliderRow.baseItemRow.isMapStyle = true;
                        sliderRow.baseItemRow.withoutBackground = node.disableCircle;
                        sliderRow.text.text = node.name;
                        sliderRow.text.Update();

                        sliderMVController sliderMVC = new sliderMVController(slider, _eve, sliderRow, m_resources);
                        mvcList.Add(sliderMVC);

                        baseGfx = sliderRow;
                    }
                    catch (Exception e)
                    {
                        if (sliderRow != null)
                        {
                            GameObject.Destroy(sliderRow.item.gameObject);
                            sliderRow = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Slider]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }                        
                    break;
                }
                // Switch builds two single-state IconModels, iconOn1 from icons[0] and iconOff0
                // from icons[1]. Each has a null second texture, unit size, zero offset and a
                // clear colour in its unused slot. color0 and color1 each follow their own icon's
                // enableColors.
                case EType.Switch:
                {
                    syvelinIGui3dEveRowSwitchProController switchController = null;
                    try
                    {
                        switchController = msFactory.CreateSwitch(node.name);
                        switchController.baseItemRow.ignoreOptions = true;
                        Switch switchNode = (Switch)node;

                        IconModel iconOn1 = new IconModel();
                        IconModel iconOff0 = new IconModel();
                        Texture2D sourceOn1 = m_resources.GetTexture2D(switchNode.icons[0].srcId);
                        Texture2D sourceOff0 = m_resources.GetTexture2D(switchNode.icons[1].srcId);
                        Vector3 sizeOn1 = new Vector3(switchNode.icons[0].textureTransform.size[0], switchNode.icons[0].textureTransform.size[1]);
                        Vector3 offsetOn1 = new Vector3(switchNode.icons[0].textureTransform.offset[0], switchNode.icons[0].textureTransform.offset[1]);
                        Vector3 sizeOff0 = new Vector3(switchNode.icons[1].textureTransform.size[0], switchNode.icons[1].textureTransform.size[1]);
                        Vector3 offsetOff0 = new Vector3(switchNode.icons[1].textureTransform.offset[0], switchNode.icons[1].textureTransform.offset[1]);
                        Color32 color0 = Color.white;
                        Color32 color1 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (switchNode.icons[0].enableColors)
                        {
                            color0 = new Color32(switchNode.icons[0].color.r, switchNode.icons[0].color.g, switchNode.icons[0].color.b, switchNode.icons[0].color.a);
                        }
                        if (switchNode.icons[1].enableColors)
                        {
                            color1 = new Color32(switchNode.icons[1].color.r, switchNode.icons[1].color.g, switchNode.icons[1].color.b, switchNode.icons[1].color.a);
                        }
                        iconOn1.Init(sourceOn1, sizeOn1, offsetOn1, color0, null, Vector3.one, Vector3.zero, Color.clear);
                        iconOff0.Init(sourceOff0, sizeOff0, offsetOff0, color1, null, Vector3.one, Vector3.zero, Color.clear);

                        switchController.SetIcon(iconOn1, iconOff0);
                        switchController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        switchController.baseItemRow.isMapStyle = true;
                        switchController.baseItemRow.withoutBackground = node.disableCircle;
                        switchController.text.text = node.name;
                        switchController.text.Update();

                        switchMVController switchMVC = new switchMVController(switchNode, _eve, switchController);
                        mvcList.Add(switchMVC);

                        baseGfx = switchController;
                    }
                    catch (Exception e)
                    {
                        if (switchController != null)
                        {
                            GameObject.Destroy(switchController.item.gameObject);
                            switchController = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Switch]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }                        
                    break;
                }
                // RemoteScenario uses only icons[0] and leaves the second slot empty. Vector2.zero
                // converts implicitly to a zero Vector3 for the unused size and offset, and the
                // colour stays white unless the icon enables colours.
                case EType.RemoteScenario:
                {
                    syvelinIGui3dEveRowRemoteScenarioProController remScenarioController = null;
                    try
                    {
                        remScenarioController = msFactory.CreateRemoteScenario(node.name);
                        remScenarioController.baseItemRow.ignoreOptions = true;
                        syvelin.Eden.SceneGraph.RemoteScenario remoteScenario = (syvelin.Eden.SceneGraph.RemoteScenario)node;

                        IconModel icon = new IconModel();                    
                        Texture2D source = m_resources.GetTexture2D(remoteScenario.icons[0].srcId);
                        Vector3 size = new Vector3(remoteScenario.icons[0].textureTransform.size[0], remoteScenario.icons[0].textureTransform.size[1]);
                        Vector3 offset = new Vector3(remoteScenario.icons[0].textureTransform.offset[0], remoteScenario.icons[0].textureTransform.offset[1]);                    
                        Color32 color = Color.white;
                        if (remoteScenario.icons[0].enableColors)
                        {
                            color = new Color32(remoteScenario.icons[0].color.r, remoteScenario.icons[0].color.g, remoteScenario.icons[0].color.b, remoteScenario.icons[0].color.a);                        
                        }
                        icon.Init(source, size, offset, color, null, Vector2.zero, Vector2.zero, Color.clear);

                        remScenarioController.SetIcon(icon);   
                    
                        remScenarioController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        // This is the only case that sets isMapStyle to false.
                        remScenarioController.baseItemRow.isMapStyle = false;
                        remScenarioController.baseItemRow.withoutBackground = node.disableCircle;
                        remScenarioController.text.text = node.name;
                        remScenarioController.text.Update();

                        // The remote-scenario child controller also receives the resources
                        // manager.
                        remoteScenarioMVController remoteScenarioMVC = new remoteScenarioMVController(remoteScenario, _eve, remScenarioController, m_resources);
                        mvcList.Add(remoteScenarioMVC);

                        baseGfx = remScenarioController;
                    }
                    catch (Exception e)
                    {
                        if (remScenarioController != null)
                        {
                            GameObject.Destroy(remScenarioController.item.gameObject);
                            remScenarioController = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [RemoteScenario]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }                        
                    break;
                }
                // Browser and Web rows are both made by CreateBrowser and built from icons[0]
                // alone, with an empty second slot. They differ only in the child controller:
                // Web's also receives the scene controller and true.
                case EType.Browser:    
                {
                    syvelinIGui3dEveRowBrowserProController browserController = null;
                    try
                    {
                        browserController = msFactory.CreateBrowser(node.name);
                        browserController.baseItemRow.ignoreOptions = true;
                        syvelin.Eden.SceneGraph.Browser browser = (syvelin.Eden.SceneGraph.Browser)node;

                        IconModel icon = new IconModel();
                        Texture2D source = m_resources.GetTexture2D(browser.icons[0].srcId);
                        Vector3 size = new Vector3(browser.icons[0].textureTransform.size[0], browser.icons[0].textureTransform.size[1]);
                        Vector3 offset = new Vector3(browser.icons[0].textureTransform.offset[0], browser.icons[0].textureTransform.offset[1]);
                        Color32 color = Color.white;
                        if (browser.icons[0].enableColors)
                        {
                            color = new Color32(browser.icons[0].color.r, browser.icons[0].color.g, browser.icons[0].color.b, browser.icons[0].color.a);
                        }
                        icon.Init(source, size, offset, color, null, Vector2.zero, Vector2.zero, Color.clear);
                    
                        browserController.SetIcon(icon);
                        browserController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        browserController.baseItemRow.isMapStyle = true;
                        browserController.baseItemRow.withoutBackground = node.disableCircle;
                        browserController.text.text = node.name;
                        browserController.text.Update();

                        browserMVController browserMVC = new browserMVController(browser, _eve, browserController);
                        mvcList.Add(browserMVC);

                        baseGfx = browserController;
                    }
                    catch (Exception e)
                    {
                        if (browserController != null)
                        {
                            GameObject.Destroy(browserController.item.gameObject);
                            browserController = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Browser]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }                        
                    break;
                }      

                case EType.Web:
                {
                    syvelinIGui3dEveRowBrowserProController webControlController = null;
                    try
                    {
                        webControlController = msFactory.CreateBrowser(node.name);
                        webControlController.baseItemRow.ignoreOptions = true;
                        syvelin.Eden.SceneGraph.Web webControl = (syvelin.Eden.SceneGraph.Web)node;

                        IconModel icon = new IconModel();
                        Texture2D source = m_resources.GetTexture2D(webControl.icons[0].srcId);
                        Vector3 size = new Vector3(webControl.icons[0].textureTransform.size[0], webControl.icons[0].textureTransform.size[1]);
                        Vector3 offset = new Vector3(webControl.icons[0].textureTransform.offset[0], webControl.icons[0].textureTransform.offset[1]);
                        Color32 color = Color.white;
                        if (webControl.icons[0].enableColors)
                        {
                            color = new Color32(webControl.icons[0].color.r, webControl.icons[0].color.g, webControl.icons[0].color.b, webControl.icons[0].color.a);
                        }
                        icon.Init(source, size, offset, color, null, Vector2.zero, Vector2.zero, Color.clear);
                    
                        webControlController.SetIcon(icon);
                        webControlController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                        webControlController.baseItemRow.isMapStyle = true;
                        webControlController.baseItemRow.withoutBackground = node.disableCircle;
                        webControlController.text.text = node.name;
                        webControlController.text.Update();

                        webMVController webMVC = new webMVController(webControl, _eve, webControlController, _msSceneController, true);
                        mvcList.Add(webMVC);

                        baseGfx = webControlController;
                    }
                    catch (Exception e)
                    {
                        if (webControlController != null)
                        {
                            GameObject.Destroy(webControlController.item.gameObject);
                            webControlController = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Web]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }                        
                    break;
                }   

                // The thermostat is built as a tuner row from the node's min, max and step, with 1
                // as the digit argument and "°C" as the suffix. It reads icons 0, 1 and 3 and
                // never icons[2], so it needs at least four icons. setIcons receives them in the
                // order icon0, icon3, icon1. Like the Tuner case, it sets neither the row's
                // background colour nor withoutBackground.
                case EType.Thermostat:
                {
                    syvelinIGui3dEveRowTunerProController thermostatController = null;
                    try
                    {
                        syvelin.Eden.SceneGraph.Thermostat thermostatNode = (syvelin.Eden.SceneGraph.Thermostat)node;
                        thermostatController = msFactory.CreateTuner(node.name, thermostatNode.min, thermostatNode.max, thermostatNode.step, 1, "°C");
                        thermostatController.zHeigthNumericPad = -1.5f;
                        thermostatController.baseItemRow.ignoreOptions = true;
                        IconModel icon0 = new IconModel();
                        Texture2D source0 = m_resources.GetTexture2D(node.icons[0].srcId);
                        Vector3 size0 = new Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                        Vector3 offset0 = new Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);
                        // Only icons[0] lets enableColors change both colours. For icons 1 and 3,
                        // only the first colour follows the icon, and the second stays the skin
                        // selection colour. Every IconModel here has a null second texture with
                        // zero size and offset.
                        Color32 Color0 = Color.white;
                        Color32 Color1 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[0].enableColors)
                        {
                            Color0 = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                            Color1 = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                        }
                        icon0.Init(source0, size0, offset0, Color0, null, Vector3.zero, Vector3.zero, Color1);

                        IconModel icon1 = new IconModel();
                        Texture2D source1 = m_resources.GetTexture2D(node.icons[1].srcId);
                        Vector3 size1 = new Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
                        Vector3 offset1 = new Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);
                        Color32 ColorOn1 = Color.white;
                        Color32 ColorOff1 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[1].enableColors)
                        {
                            ColorOn1 = new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);
                        }
                        icon1.Init(source1, size1, offset1, ColorOn1, null, Vector3.zero, Vector3.zero, ColorOff1);

                        IconModel icon3 = new IconModel();
                        Texture2D source3 = m_resources.GetTexture2D(node.icons[3].srcId);
                        Vector3 size3 = new Vector3(node.icons[3].textureTransform.size[0], node.icons[3].textureTransform.size[1]);
                        Vector3 offset3 = new Vector3(node.icons[3].textureTransform.offset[0], node.icons[3].textureTransform.offset[1]);
                        Color32 ColorOn3 = Color.white;
                        Color32 ColorOff3 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[3].enableColors)
                        {
                            ColorOn3 = new Color32(node.icons[3].color.r, node.icons[3].color.g, node.icons[3].color.b, node.icons[3].color.a);
                        }
                        icon3.Init(source3, size3, offset3, ColorOn3, null, Vector3.zero, Vector3.zero, ColorOff3);


                        thermostatController.baseItemRow.isMapStyle = true;                    
                        thermostatController.text.text = node.name;
                        thermostatController.text.Update();
                        thermostatController.setIcons(icon0, icon3, icon1);
                   
                        thermostatMVController thermostatMVC = new thermostatMVController(thermostatNode, _eve, thermostatController);
                        mvcList.Add(thermostatMVC);

                        baseGfx = thermostatController;
                    }
                    catch (Exception e)
                    {
                        if (thermostatController != null)
                        {
                            GameObject.Destroy(thermostatController.item.gameObject);
                            thermostatController = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Thermostat]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }                        
                    break;
                }   

                // Matches the Thermostat case, except that digits and suffix come from the tuner
                // node and the row is given the node's current value. The same icons 0, 1 and 3
                // are required.
                case EType.Tuner:
                {
                    syvelinIGui3dEveRowTunerProController tunerController = null;
                    try                    
                    {
                        syvelin.Eden.SceneGraph.Tuner tuner = (syvelin.Eden.SceneGraph.Tuner)node;
                        tunerController = msFactory.CreateTuner(node.name, tuner.min, tuner.max, tuner.step, tuner.digits, tuner.suffix);
                        tunerController.baseItemRow.ignoreOptions = true;
                        tunerController.zHeigthNumericPad = -1.5f;

                        IconModel icon0 = new IconModel();
                        Texture2D source0 = m_resources.GetTexture2D(node.icons[0].srcId);
                        Vector3 size0 = new Vector3(node.icons[0].textureTransform.size[0], node.icons[0].textureTransform.size[1]);
                        Vector3 offset0 = new Vector3(node.icons[0].textureTransform.offset[0], node.icons[0].textureTransform.offset[1]);
                        Color32 Color0 = Color.white;
                        Color32 Color1 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[0].enableColors)
                        {
                            Color0 = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                            Color1 = new Color32(node.icons[0].color.r, node.icons[0].color.g, node.icons[0].color.b, node.icons[0].color.a);
                        }
                        icon0.Init(source0, size0, offset0, Color0, null, Vector3.zero, Vector3.zero, Color1);

                        IconModel icon1 = new IconModel();
                        Texture2D source1 = m_resources.GetTexture2D(node.icons[1].srcId);
                        Vector3 size1 = new Vector3(node.icons[1].textureTransform.size[0], node.icons[1].textureTransform.size[1]);
                        Vector3 offset1 = new Vector3(node.icons[1].textureTransform.offset[0], node.icons[1].textureTransform.offset[1]);
                        Color32 ColorOn1 = Color.white;
                        Color32 ColorOff1 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[1].enableColors)
                        {
                            ColorOn1 = new Color32(node.icons[1].color.r, node.icons[1].color.g, node.icons[1].color.b, node.icons[1].color.a);
                        }
                        icon1.Init(source1, size1, offset1, ColorOn1, null, Vector3.zero, Vector3.zero, ColorOff1);

                        IconModel icon3 = new IconModel();
                        Texture2D source3 = m_resources.GetTexture2D(node.icons[3].srcId);
                        Vector3 size3 = new Vector3(node.icons[3].textureTransform.size[0], node.icons[3].textureTransform.size[1]);
                        Vector3 offset3 = new Vector3(node.icons[3].textureTransform.offset[0], node.icons[3].textureTransform.offset[1]);
                        Color32 ColorOn3 = Color.white;
                        Color32 ColorOff3 = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (node.icons[3].enableColors)
                        {
                            ColorOn3 = new Color32(node.icons[3].color.r, node.icons[3].color.g, node.icons[3].color.b, node.icons[3].color.a);
                        }
                        icon3.Init(source3, size3, offset3, ColorOn3, null, Vector3.zero, Vector3.zero, ColorOff3);


                        tunerController.baseItemRow.isMapStyle = true;                    
                        tunerController.text.text = node.name;
                        tunerController.text.Update();
                        tunerController.setIcons(icon0, icon3, icon1);

                        tunerMVController tunerMVC = new tunerMVController(tuner, _eve, tunerController);
                        mvcList.Add(tunerMVC);

                        // The row shows the tuner node's own value, set after the tunerMVController
                        // has been constructed and added to mvcList.
                        tunerController.SetValue(tuner.value);
                        baseGfx = tunerController;
                    }
                    catch (Exception e)
                    {
                        if (tunerController != null)
                        {
                            GameObject.Destroy(tunerController.item.gameObject);
                            tunerController = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [Tuner]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }  
                    break;
                }  

                // RGBLight takes its two states from icons[0] and icons[1], as Lock does. It hands
                // the resources, containerIcon and true to its child controller, and its row text
                // is neither assigned nor updated here.
                case EType.RGBLight:
                {
                    syvelinIGui3dEveRowRGBProController rgbControl = null;
                    try
                    {
                        rgbControl = msFactory.CreateRGBRow(node.name);
                        rgbControl.baseItemRow.ignoreOptions = true;
                        syvelin.Eden.SceneGraph.RGBLight rgbLight = (syvelin.Eden.SceneGraph.RGBLight)node;

                        IconModel icon = new IconModel();
                        Texture2D sourceOn = m_resources.GetTexture2D(rgbLight.icons[0].srcId);
                        Texture2D sourceOff = m_resources.GetTexture2D(rgbLight.icons[1].srcId);
                        Vector3 sizeOn = new Vector3(rgbLight.icons[0].textureTransform.size[0], rgbLight.icons[0].textureTransform.size[1]);
                        Vector3 offsetOn = new Vector3(rgbLight.icons[0].textureTransform.offset[0], rgbLight.icons[0].textureTransform.offset[1]);
                        Vector3 sizeOff = new Vector3(rgbLight.icons[1].textureTransform.size[0], rgbLight.icons[1].textureTransform.size[1]);
                        Vector3 offsetOff = new Vector3(rgbLight.icons[1].textureTransform.offset[0], rgbLight.icons[1].textureTransform.offset[1]);
                        Color32 ColorOn = Color.white;
                        Color32 ColorOff = syvelin.Unity.Gui.System.skin.selectionColor;
                        if (rgbLight.icons[0].enableColors)
                        {
                            ColorOn = new Color32(rgbLight.icons[0].color.r, rgbLight.icons[0].color.g, rgbLight.icons[0].color.b, rgbLight.icons[0].color.a);
                        }
                        if (rgbLight.icons[1].enableColors)
                        {
                            ColorOff = new Color32(rgbLight.icons[1].color.r, rgbLight.icons[1].color.g, rgbLight.icons[1].color.b, rgbLight.icons[1].color.a);
                        }
                        icon.Init(sourceOn, sizeOn, offsetOn, ColorOn, sourceOff, sizeOff, offsetOff, ColorOff);

                        rgbControl.SetIcon(icon);
                        rgbControl.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;       
                        rgbControl.baseItemRow.isMapStyle = true;
                        rgbControl.baseItemRow.withoutBackground = node.disableCircle;

                        // No child controller other than this one receives containerIcon.
                        rgbLightMVController rgbLightMVC = new rgbLightMVController(rgbLight, _eve, rgbControl, m_resources, containerIcon, true);
                        mvcList.Add(rgbLightMVC);

                        baseGfx = rgbControl;
                    }
                    catch (Exception e)
                    {
                        if (rgbControl != null)
                        {
                            GameObject.Destroy(rgbControl.item.gameObject);
                            rgbControl = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [RGBLight]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }  
                    break;
                }
                // The dimmer row is built only when the node has both a power and an intensity
                // part, and its icons come from power.icons 0 and 1. Otherwise a generic row with
                // an unknownMVController takes its place; that row is not an error row. The cast
                // is explicit, so a node of another type throws InvalidCastException and gets the
                // error row. Neither branch sets ignoreOptions.
                case EType.Dimmer:
                {
                    syvelinIGui3dEveRowWidgetDimmerProController widgetDimmerController = null;
                    try
                    {
                        syvelin.Eden.SceneGraph.Dimmer widgetDimmer = (syvelin.Eden.SceneGraph.Dimmer)node;
                        // Any node that got past the cast is non-null here, so the outcome of this
                        // test rests on power and intensity.
                        if (widgetDimmer != null && widgetDimmer.power != null && widgetDimmer.intensity != null)
                        {
                            widgetDimmerController = msFactory.CreateRowWidgetDimmer(node.name);
                            IconModel icon0 = new IconModel();
                            IconModel icon1 = new IconModel();
                            Texture2D source0 = m_resources.GetTexture2D(widgetDimmer.power.icons[0].srcId);
                            Texture2D source1 = m_resources.GetTexture2D(widgetDimmer.power.icons[1].srcId);
                            Vector3 size0 = new Vector3(widgetDimmer.power.icons[0].textureTransform.size[0], widgetDimmer.power.icons[0].textureTransform.size[1]);
                            Vector3 offset0 = new Vector3(widgetDimmer.power.icons[0].textureTransform.offset[0], widgetDimmer.power.icons[0].textureTransform.offset[1]);
                            Vector3 size1 = new Vector3(widgetDimmer.power.icons[1].textureTransform.size[0], widgetDimmer.power.icons[1].textureTransform.size[1]);
                            Vector3 offset1 = new Vector3(widgetDimmer.power.icons[1].textureTransform.offset[0], widgetDimmer.power.icons[1].textureTransform.offset[1]);
                            Color32 srcColor0 = Color.white;
                            Color32 srcColor1 = syvelin.Unity.Gui.System.skin.selectionColor;
                            if (widgetDimmer.power.icons[0].enableColors)
                            {
                                srcColor0 = new Color32(widgetDimmer.power.icons[0].color.r, widgetDimmer.power.icons[0].color.g, widgetDimmer.power.icons[0].color.b, widgetDimmer.power.icons[0].color.a);
                            }
                            if (widgetDimmer.power.icons[1].enableColors)
                            {
                                srcColor1 = new Color32(widgetDimmer.power.icons[1].color.r, widgetDimmer.power.icons[1].color.g, widgetDimmer.power.icons[1].color.b, widgetDimmer.power.icons[1].color.a);
                            }
                            // icon0 holds both power states, the first texture with the icons[0]
                            // colour and the second with the icons[1] colour. icon1 repeats the
                            // second state alone, with an empty second slot. With neither icon
                            // coloured, icon0 runs white then the selection colour, and icon1 is
                            // the selection colour.
                            icon0.Init(source0, size0, offset0, srcColor0, source1, size1, offset1, srcColor1);
                            icon1.Init(source1, size1, offset1, srcColor1, null, Vector3.one, Vector3.zero, Color.clear);

                            widgetDimmerController.SetIcon(icon0, icon1);
                            widgetDimmerController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            widgetDimmerController.baseItemRow.isMapStyle = true;
                            widgetDimmerController.baseItemRow.withoutBackground = node.disableCircle;
                            widgetDimmerController.text.text = node.name;
                            widgetDimmerController.text.Update();
                            widgetDimmerMVController widgetDimmerMVC = new widgetDimmerMVController(widgetDimmer, _eve, widgetDimmerController);
                            mvcList.Add(widgetDimmerMVC);

                            baseGfx = widgetDimmerController;
                        }
                        else
                        {
                            syvelinIGui3dEveRowProController unknownController = msFactory.CreateRow(node.name);
                            unknownController.item.mesh.color = syvelin.Unity.Gui.System.skin.eveBackgroundColorB;
                            unknownController.isMapStyle = true;
                            unknownController.withoutBackground = node.disableCircle;
                            unknownController.text.text = node.name;
                            unknownController.text.Update();
                            unknownMVController unknownMVC = new unknownMVController(node, _eve, unknownController);
                            mvcList.Add(unknownMVC);

                            baseGfx = unknownController;
                        }
                    }
                    catch (Exception e)
                    {
                        if (widgetDimmerController != null)
                        {
                            GameObject.Destroy(widgetDimmerController.item.gameObject);
                            widgetDimmerController = null;
                        }

                        syvelin.Console.WriteLine("exception on CreateGfxComponent [WidgetDimmer]: " + e.Message);
                        baseGfx = msFactory.CreateErrorRow();
                    }  
                    break;
                }
            }

            if (baseGfx != null)
            {
                baseGfx.item.eVisualStyle = syvelinGui3dItem.EVisualStyle.IconStyle;
                baseGfx.Update();
            }
        }
        catch(Exception eMain)
        {
            // The outer catch logs the whole exception object, whereas the per-case catches log
            // only the message.
            Debug.Log(eMain);
        }
        
        return baseGfx;
    }
    
    /// <summary>
    /// Handles value changes of the ShowComponent node, whose sender is read as a Pulse. A change
    /// from the UI shows the panel only when the pulse value is 1. A change from the model is
    /// forwarded to the client controller through DispatchNodeValue. Other EChanger values are
    /// ignored, and nothing happens once Destroy has made isValid false.
    /// </summary>
    void onShowComponentValueChangeCallback(syvelin.Eden.SceneGraph.Base sender, EChanger eChanger)
    {
        if (!isValid())
            return;
        
        Pulse pulse = sender as Pulse;
        switch(eChanger)
        {
            case EChanger.UI: 
            {
                // A UI change with any value other than 1 leaves the panel's visibility unchanged;
                // this handler only ever shows the panel.
                if (_baseGfx != null && pulse.value == 1)
			        _baseGfx.item.gameObject.SetActive(true);
                break; 
            }
            case EChanger.Model:
            {
                _eve.DispatchNodeValue(sender);
                break;
            }
        }
    }

    /// <summary>
    /// Raised by the node's onOpenSelected. It only reactivates the panel hidden at construction or
    /// by its close button, and it builds no rows.
    /// </summary>
    void OpenMapTemplateFromDelegate()
    {
        if (_baseGfx != null)
            _baseGfx.item.gameObject.SetActive(true);
    }
}

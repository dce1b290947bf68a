/*
 * Checks the map template panel, which lays out one row per component node on a canvas taken from
 * the container's position and size. The map helper builds a container with eighteen components in
 * a fixed order, from the switch at index 0 to the web node at 17. Tests therefore reach nodes by
 * index and rows by type plus occurrence. The panel starts hidden and is shown from the map's own
 * row, through ShowComponent or through OpenSelected. Its rows follow server changes, write user
 * actions back to their nodes and dispatch them, and stop following once the view is rebuilt or
 * another scene is loaded.
 */
using System.Linq;
using syvelin.Eden.SceneGraph;
using UnityEngine;
using Xunit;

public class MapTemplateTests
{
    /// <summary>
    /// Adds a T node to the map and returns it for further setup. The node's name and reference are
    /// both the given reference, its icons are named reference plus index, and it sits at (120,
    /// 80).
    /// </summary>
    static T component<T>(MapTemplate map, string reference, int icons) where T : Base, new()
    {
        T node = new T { reference = reference, name = reference };
        for (int i = 0; i < icons; i++)
        {
            node.icons.Add(Start.Icon(reference + i));
        }
        node.position.x = 120;
        node.position.y = 80;
        map.AddComponent(node);
        return node;
    }

    static MapTemplate map()
    {
        // ShowComponent is the Pulse node whose value shows or hides the panel.
        MapTemplate map = new MapTemplate { reference = "map", name = "Ground floor", ShowComponent = new Pulse { reference = "show" } };
        map.icons.Add(Start.Icon("map"));
        // The canvas is at (100, 50) and sized 400 by 300, so a component at (120, 80) sits at
        // (20, 30) on it.
        map.ContainerPosition.x = 100;
        map.ContainerPosition.y = 50;
        map.ContainerSize.w = 400;
        map.ContainerSize.h = 300;
        component<Switch>(map, "switch", 2);
        component<Lock>(map, "lock", 2);
        component<Pulse>(map, "pulse", 2);
        component<Scenario>(map, "scenario", 1);
        component<RemoteScenario>(map, "remoteScenario", 1);
        // Open shows as EShutterState.right on the row and Close as left.
        component<Shutter>(map, "shutter", 3).value = EShutterValue.Open;
        component<Slider>(map, "slider", 1).value = 40;
        // Tuner and Thermostat both get a syvelinGui3dEveRowTunerProController row, the tuner's
        // first. A max of 30 caps user input.
        Tuner tuner = component<Tuner>(map, "tuner", 4);
        tuner.max = 30;
        tuner.value = 21.5f;
        Thermostat thermostat = component<Thermostat>(map, "thermostat", 4);
        thermostat.max = 30;
        thermostat.value = 19;
        component<Seeker>(map, "seeker", 2);
        component<RGBLight>(map, "rgb", 2).value = new ColorByte(1, 2, 3, 255);
        Dimmer dimmer = component<Dimmer>(map, "dimmer", 1);
        // The dimmer widget takes on/off from power and its level from intensity. A dimmer without
        // these gets a plain row instead.
        dimmer.power = new Switch { reference = "power", value = 1 };
        dimmer.power.icons.Add(Start.Icon("power0"));
        dimmer.power.icons.Add(Start.Icon("power1"));
        dimmer.intensity = new Slider { reference = "intensity", value = 60 };
        // The combo row's button shows the entry at the value's index.
        Combo combo = component<Combo>(map, "combo", 1);
        combo.entries.Add("Eco");
        combo.entries.Add("Comfort");
        component<Info>(map, "info", 1).value = "7";
        component<InfoColor>(map, "infoColor", 2).value = 1;
        component<InfoText>(map, "infoText", 2).text1 = "On";
        // Browser and Web both become browser rows, and their button opens the node's url.
        component<Browser>(map, "browser", 1).url = "http://weather.local/";
        component<Web>(map, "web", 1).url = "http://cams.local/";
        return map;
    }

    static syvelinGui3dEveMapTemplateProController panel(msSceneController view)
    {
        return Start.Row<syvelinGui3dEveMapTemplateProController>(view);
    }

    /// <summary>
    /// index picks among rows of the same type, in the order of the components.
    /// </summary>
    static T row<T>(msSceneController view, int index = 0)
    {
        return panel(view).items.OfType<T>().ElementAt(index);
    }

    static string comboButtonText(msSceneController view)
    {
        // Reads the text on the combo row's button.
        return Start.Button(row<syvelinIGui3dEveRowDropDownProController>(view)).gameObject.GetComponent<syvelinGui3dMeshText>().text;
    }

    [Fact]
    public void PanelHoldsOneRowPerComponentAndStartsHidden()
    {
        MapTemplate node = map();
        Dimmer bare = component<Dimmer>(node, "bareDimmer", 1);
        // A Switch tagged with another eType gets an error row. These two are the last rows,
        // because the camera added after them gets no row.
        component<Switch>(node, "mismatch", 2).eType = EType.Lock;
        component<Switch>(node, "webMismatch", 2).eType = EType.Web;
        // A container without icons of its own is still built.
        node.icons.Clear();
        component<IPCamera>(node, "camera", 1);
        // Moving the first component to x 130 gives local position (130 − 100, 80 − 50) = (30,
        // 30). An icon width of 3 gives item size (3, 1).
        node.Components[0].position.x = 130;
        node.Components[0].icons[0].size.w = 3;
        msSceneController view = Start.View(node);
        syvelinGui3dEveMapTemplateProController gfx = panel(view);

        Assert.Equal(new Vector2(400, 300), gfx.CanvasSize);
        Assert.Equal(new Vector2(100, 50), gfx.CanvasPosition);
        Assert.False(gfx.item.gameObject.activeSelf);
        // The camera has no case on a map, so it adds no row.
        Assert.Equal(node.Components.Count - 1, gfx.items.Count);
        Assert.Equal(new Vector3(30, 30), gfx.items[0].item.transform.localPosition);
        Assert.Equal(new Vector3(3, 1), gfx.items[0].item.size);
        Assert.Equal(2, gfx.items.Skip(gfx.items.Count - 2).OfType<syvelinGui3dEveErrorRowProController>().Count());
        // The dimmer without power or intensity becomes a plain row labelled with its name, third
        // from the end.
        Assert.Equal("bareDimmer", ((syvelinGui3dEveRowProController)gfx.items[gfx.items.Count - 3]).text.text);
        Assert.Single(gfx.items.OfType<syvelinGui3dEveRowWidgetDimmerProController>());
        // Every row on the panel uses the icon visual style.
        Assert.All(gfx.items, x => Assert.Equal(syvelinGui3dItem.EVisualStyle.IconStyle, x.item.eVisualStyle));
    }

    [Fact]
    public void PanelOpensFromItsRowAndFromTheServerAndCloses()
    {
        MapTemplate node = map();
        msSceneController view = Start.View(node);
        GameObject gfx = panel(view).item.gameObject;

        // The first plain row in the view is the map's own row, and tapping it shows the panel.
        Start.Row<syvelinGui3dEveRowProController>(view).item.Tap();
        Assert.True(gfx.activeSelf);
        panel(view).TapClose();
        Assert.False(gfx.activeSelf);

        // With EChanger.UI, value 0 keeps the panel hidden and 1 shows it.
        node.ShowComponent.SetValue(0, EChanger.UI);
        Assert.False(gfx.activeSelf);
        node.ShowComponent.SetValue(1, EChanger.UI);
        Assert.True(gfx.activeSelf);
        // All eighteen components have rows here, as no camera was added.
        Assert.Equal(node.Components.Count, panel(view).items.Count);

        // Without a changer the value is dispatched instead of being applied from the UI.
        node.ShowComponent.SetValue(0);
        Assert.Contains(node.ShowComponent, Start.Eve(view).dispatched);
    }

    [Fact]
    public void ComponentRowsShowTheNodeValueAndFollowTheServer()
    {
        MapTemplate node = map();
        msSceneController view = Start.View(node);
        // Initial values come straight from the nodes. For example, shutter Open shows as right
        // and combo value 0 shows "Eco".
        Assert.Equal(EShutterState.right, row<syvelinGui3dEveRowShutterProController>(view).state);
        Assert.Equal(40, row<syvelinGui3dEveRowSliderProController>(view).value);
        Assert.Equal(21.5f, row<syvelinGui3dEveRowTunerProController>(view, 0).value);
        Assert.Equal(19, row<syvelinGui3dEveRowTunerProController>(view, 1).value);
        Assert.Equal(new Color32(1, 2, 3, 255), row<syvelinGui3dEveRowRGBProController>(view).color);
        Assert.True(row<syvelinGui3dEveRowWidgetDimmerProController>(view).isOn);
        Assert.Equal(60, row<syvelinGui3dEveRowWidgetDimmerProController>(view).intensity);
        Assert.Equal("7", row<syvelinGui3dEveRowInfoProController>(view).value);
        Assert.Equal(1, row<syvelinGui3dEveRowInfoColorProController>(view).value);
        Assert.Equal("Eco", comboButtonText(view));

        ((Switch)node.Components[0]).SetValue(1, EChanger.Controller);
        ((Lock)node.Components[1]).SetValue(1, EChanger.Controller);
        ((Pulse)node.Components[2]).SetValue(1, EChanger.Controller);
        ((Scenario)node.Components[3]).SetValue(1, EChanger.Controller);
        ((RemoteScenario)node.Components[4]).SetValue(1, EChanger.Controller);
        ((Shutter)node.Components[5]).SetValue(EShutterValue.Close, EChanger.Controller);
        ((Slider)node.Components[6]).SetValue(10, EChanger.Controller);
        ((Tuner)node.Components[7]).SetValue(25, EChanger.Controller);
        ((Thermostat)node.Components[8]).SetValue(22, EChanger.Controller);
        ((Seeker)node.Components[9]).SetValue(0.5f, EChanger.Controller);
        ((RGBLight)node.Components[10]).SetValue(new ColorByte(9, 8, 7, 255), EChanger.Controller);
        ((Dimmer)node.Components[11]).power.SetValue(0, EChanger.Controller);
        ((Dimmer)node.Components[11]).intensity.SetValue(5, EChanger.Controller);
        ((Combo)node.Components[12]).SetValue(1, EChanger.Controller);
        ((Info)node.Components[13]).SetValue("8", EChanger.Controller);
        ((InfoColor)node.Components[14]).SetValue(0, EChanger.Controller);
        ((InfoText)node.Components[15]).SetValue(1, EChanger.Controller);

        // Each Controller change shows on the matching row without a refresh.
        Assert.True(row<syvelinGui3dEveRowSwitchProController>(view).isOn);
        Assert.True(row<syvelinGui3dEveRowLockProController>(view).isOn);
        Assert.Equal(1, row<syvelinGui3dEveRowPulseProController>(view).value);
        Assert.Equal(1, row<syvelinGui3dEveRowScenarioProController>(view).value);
        Assert.Equal(1, row<syvelinGui3dEveRowRemoteScenarioProController>(view).value);
        Assert.Equal(EShutterState.left, row<syvelinGui3dEveRowShutterProController>(view).state);
        Assert.Equal(10, row<syvelinGui3dEveRowSliderProController>(view).value);
        Assert.Equal(25, row<syvelinGui3dEveRowTunerProController>(view, 0).value);
        Assert.Equal(22, row<syvelinGui3dEveRowTunerProController>(view, 1).value);
        Assert.Equal(0.5f, row<syvelinGui3dEveRowSeekerProController>(view).value);
        Assert.Equal(new Color32(9, 8, 7, 255), row<syvelinGui3dEveRowRGBProController>(view).color);
        Assert.False(row<syvelinGui3dEveRowWidgetDimmerProController>(view).isOn);
        Assert.Equal(5, row<syvelinGui3dEveRowWidgetDimmerProController>(view).intensity);
        Assert.Equal("Comfort", comboButtonText(view));
        Assert.Equal("8", row<syvelinGui3dEveRowInfoProController>(view).value);
        Assert.Equal(0, row<syvelinGui3dEveRowInfoColorProController>(view).value);
        Assert.Equal("On", row<syvelinGui3dEveRowInfoColorTextProController>(view).valueText);
    }

    [Fact]
    public void UserActionsOnComponentRowsAreWrittenAndDispatched()
    {
        MapTemplate node = map();
        msSceneController view = Start.View(node);
        // Opens the panel before the user actions.
        Start.Row<syvelinGui3dEveRowProController>(view).item.Tap();

        row<syvelinGui3dEveRowSwitchProController>(view).Toggle();
        row<syvelinGui3dEveRowLockProController>(view).Toggle();
        row<syvelinGui3dEveRowPulseProController>(view).Press();
        row<syvelinGui3dEveRowScenarioProController>(view).Press();
        row<syvelinGui3dEveRowRemoteScenarioProController>(view).Press();
        row<syvelinGui3dEveRowShutterProController>(view).Press(EShutterState.left);
        row<syvelinGui3dEveRowSliderProController>(view).Change(75);
        // 99 is above the tuner's max of 30 and is stored as 30, while 23 on the thermostat is
        // kept as given.
        row<syvelinGui3dEveRowTunerProController>(view, 0).Change(99);
        row<syvelinGui3dEveRowTunerProController>(view, 1).Change(23);
        row<syvelinGui3dEveRowSeekerProController>(view).Change(0.25f);
        row<syvelinGui3dEveRowRGBProController>(view).PickColor(new Color32(4, 5, 6, 255));
        row<syvelinGui3dEveRowWidgetDimmerProController>(view).Toggle();
        row<syvelinGui3dEveRowWidgetDimmerProController>(view).Change(30);
        // The combo opens a pop-up titled with the node's name, "combo". Entry 1 sets the value to
        // 1 and closes the pop-up.
        Start.Button(row<syvelinIGui3dEveRowDropDownProController>(view)).Tap();
        Assert.Equal("combo", Start.PopUp.title);
        Start.PopUp.list.items[1].item.Tap();
        Assert.Null(syvelin.Unity.Gui.System.popUp);

        Assert.Equal(1, ((Switch)node.Components[0]).value);
        Assert.Equal(1, ((Lock)node.Components[1]).value);
        Assert.Equal(1, ((Pulse)node.Components[2]).value);
        Assert.Equal(1, ((Scenario)node.Components[3]).value);
        Assert.Equal(1, ((RemoteScenario)node.Components[4]).value);
        Assert.Equal(EShutterValue.Close, ((Shutter)node.Components[5]).value);
        Assert.Equal(75, ((Slider)node.Components[6]).value);
        Assert.Equal(30, ((Tuner)node.Components[7]).value);
        Assert.Equal(23, ((Thermostat)node.Components[8]).value);
        Assert.Equal(0.25f, ((Seeker)node.Components[9]).value);
        Assert.Equal(new ColorByte(4, 5, 6, 255), ((RGBLight)node.Components[10]).value);
        Assert.Equal(0, ((Dimmer)node.Components[11]).power.value);
        Assert.Equal(30, ((Dimmer)node.Components[11]).intensity.value);
        Assert.Equal(1, ((Combo)node.Components[12]).value);
        // Components 0 to 12 are all dispatched except the dimmer itself. For the dimmer, its
        // intensity node is dispatched.
        Assert.True(node.Components.Take(13).Where(x => !(x is Dimmer)).All(x => Start.Eve(view).dispatched.Contains(x)));
        Assert.Contains(((Dimmer)node.Components[11]).intensity, Start.Eve(view).dispatched);

        // Index 0 is the Browser node and index 1 the Web node, and each tap opens that node's
        // url.
        Start.Button(row<syvelinIGui3dEveRowBrowserProController>(view, 0)).Tap();
        Assert.Equal("http://weather.local/", Application.lastOpenedURL);
        Start.Button(row<syvelinIGui3dEveRowBrowserProController>(view, 1)).Tap();
        Assert.Equal("http://cams.local/", Application.lastOpenedURL);
    }

    [Fact]
    public void EditUIOnThePanelRemovesTheMapTemplate()
    {
        MapTemplate node = map();
        msSceneController view = Start.View(node, new Info { reference = "t", name = "T" });
        // OpenSelected shows the panel so it can be tapped in EditUI.
        node.OpenSelected();
        msUtility.editMode = EEditMode.EditUI;
        // In EditUI, tapping the panel offers removal of the whole map template, leaving only the
        // Info row.
        panel(view).item.Tap();
        Assert.Equal("Ground floor", Start.PopUp.title);
        Start.PopUp.list.items[0].item.Tap();
        Assert.Null(node.parent);
        Assert.IsType<syvelinGui3dEveRowInfoProController>(view.Rows.Single());
    }

    [Fact]
    public void RebuildingTheViewDestroysThePanelControllers()
    {
        MapTemplate node = map();
        msSceneController view = Start.View(node);
        syvelinGui3dEveRowSwitchProController switchRow = row<syvelinGui3dEveRowSwitchProController>(view);
        syvelinGui3dEveRowInfoProController infoRow = row<syvelinGui3dEveRowInfoProController>(view);
        // After the rebuild the old rows keep their last values, and a new switch row replaces the
        // old one.
        view.RefreshCurrentNode();
        ((Switch)node.Components[0]).SetValue(1, EChanger.Controller);
        ((Info)node.Components[13]).SetValue("9", EChanger.Controller);
        Assert.False(switchRow.isOn);
        Assert.Equal("7", infoRow.value);
        Assert.NotSame(switchRow, row<syvelinGui3dEveRowSwitchProController>(view));

        infoRow = row<syvelinGui3dEveRowInfoProController>(view);
        // LoadScene detaches the rebuilt view's rows the same way, so infoRow stays at "9".
        view.LoadScene(new Scene());
        ((Info)node.Components[13]).SetValue("10", EChanger.Controller);
        Assert.Equal("9", infoRow.value);
    }
}

// The start. Unity is the host program and no registry serves it, so this short program does the
// engine's part and no more: it builds a scene graph as the Eve server would deliver it, puts the
// app's scene view (msSceneController) on a GameObject, runs a frame, then plays a few taps,
// edit-mode changes and server replies, and prints what the rows show after each.
using System;
using System.Collections.Generic;
using System.Linq;
using syvelin.Eden;
using syvelin.Eden.SceneGraph;
using UnityEngine;

static class Program
{
    /// <summary>
    /// The scene view being exercised. It is static so that row, print and describe can read its
    /// Rows without passing it along.
    /// </summary>
    static msSceneController _view;

    /// <summary>
    /// Each step leans on the ones before it. Rows exist only after LoadScene and the first Update,
    /// and each Answer replies to what earlier steps dispatched, so the steps can't be reordered
    /// freely.
    /// </summary>
    static void Main()
    {
        Scene scene = buildScene();
        GameObject host = new GameObject("sceneView");
        _view = host.AddComponent<msSceneController>();
        // The cast assumes the view's Eve is an EveClientController, the type that offers Answer
        // for playing server replies.
        EveClientController eve = (EveClientController)_view.Eve;

        _view.LoadScene(scene);
        // SendMessage calls the component's Update by name, standing in for one engine frame, so
        // the rows exist before the first print.
        host.SendMessage("Update");
        print("The scene is loaded");

        // These indices follow the AddChild order in buildScene: 0 door, 1 temperature, 2 alarm, 3
        // camera, 4 irrigation, 5 favourites, 6 map.
        InfoColor door = (InfoColor)scene.children[0];
        Info temperature = (Info)scene.children[1];
        // EChanger.Controller marks these writes as scene updates. Controllers copy that kind of
        // change into their rows rather than dispatching it.
        door.SetValue(1, EChanger.Controller);
        temperature.SetValue("22.04", EChanger.Controller);
        print("The server reports: door 1, temperature 22.04");

        // Unlike the two writes above, this SetValue passes no changer, so it stands for a local
        // edit rather than a server report.
        door.SetValue(0);
        print("The door is set here to 0 and dispatched");
        // Answer plays the server's reply to what has been dispatched so far.
        eve.Answer();
        print("The server answers");

        // row<T> returns the first row of that type. The scene holds a single camera, so this is
        // its tile.
        syvelinGui3dEveIPCameraProController cameraTile = row<syvelinGui3dEveIPCameraProController>();
        cameraTile.item.Tap();
        // The tap opens the global pop-up, read back here through Gui.System.popUp. The
        // orientation is printed with it open and again after TapClose.
        syvelinGui3dEvePopUpProController cameraPopUp = (syvelinGui3dEvePopUpProController)syvelin.Unity.Gui.System.popUp;
        Console.WriteLine("The camera is tapped: pop-up '" + cameraPopUp.title + "', screen " + Screen.orientation);
        cameraPopUp.TapClose();
        Console.WriteLine("The camera pop-up is closed: screen " + Screen.orientation);

        syvelinGui3dEveIrrigationRowProController irrigationRow = row<syvelinGui3dEveIrrigationRowProController>();
        irrigationRow.item.Tap();
        // TapAddRow adds a program row, and garderRows[0] is the first of them. The cast to the
        // concrete class reaches ToggleManualState.
        irrigationRow.TapAddRow();
        ((syvelinGui3dRowGardenProController)irrigationRow.garderRows[0]).ToggleManualState();
        print("The irrigation is opened, a program added and the first zone turned on by hand");
        irrigationRow.ClosePopUp();
        print("The irrigation pop-up is closed");
        // This is read after ClosePopUp, so it shows the irrigation node's value as it stands once
        // the pop-up is closed.
        Console.WriteLine("  saved: " + scene.children[4].name + " = " + ((Irrigation)scene.children[4]).value);
        eve.Answer();

        MapTemplate map = (MapTemplate)scene.children[6];
        // The map's entry row is found by its label: its text must equal the node's name, "Ground
        // floor".
        _view.Rows.OfType<syvelinIGui3dEveRowProController>().First(x => x.text.text == map.name).item.Tap();
        print("The map's row is tapped");
        // The lamp is the map's only Switch, so the first switch row among the map's items is the
        // lamp's.
        syvelinGui3dEveRowSwitchProController lampRow = row<syvelinGui3dEveMapTemplateProController>().items.OfType<syvelinGui3dEveRowSwitchProController>().First();
        lampRow.Toggle();
        // Components[0] is the lamp, the first component added to the map in buildScene. Its value
        // and isWaitingResponse are read before the reply is played.
        Console.WriteLine("The hall lamp is switched on the map: sent " + ((Switch)map.Components[0]).value + ", waiting " + map.Components[0].isWaitingResponse);
        eve.Answer();
        print("The server answers");
        row<syvelinGui3dEveMapTemplateProController>().TapClose();
        print("The map is closed");
        // ShowComponent is the map's Pulse. Writing 1 to it with EChanger.UI stands for the server
        // asking to show the map, which is then closed once more.
        map.ShowComponent.SetValue(1, EChanger.UI);
        print("The server asks to show the map");
        row<syvelinGui3dEveMapTemplateProController>().TapClose();

        // editMode is a static setting read by the rows. In Timer mode the print marks affected
        // rows with [timer].
        msUtility.editMode = EEditMode.Timer;
        print("Timer mode");
        msUtility.editMode = EEditMode.Favorites;
        // In Favorites mode the door row is tapped, and the line printed next lists the names held
        // by the current favourite.
        row<syvelinGui3dEveRowInfoColorProController>().item.Tap();
        print("Favorites mode, the door is tapped");
        Console.WriteLine("  favourite holds: " + string.Join(", ", _view.currentFavoriteNode.favoriteList.Select(x => x.name)));
        msUtility.editMode = EEditMode.EditUI;
        // The alarm is an InfoText node, drawn by the InfoColorText row. In EditUI mode its tap
        // opens an options pop-up, and the first entry is then tapped.
        row<syvelinGui3dEveRowInfoColorTextProController>().item.Tap();
        syvelinGui3dEvePopUpProController options = (syvelinGui3dEvePopUpProController)syvelin.Unity.Gui.System.popUp;
        options.list.items[0].item.Tap();
        print("EditUI mode, the alarm's options are opened and Remove tapped");
        // Normal mode is restored before the standalone widgets are shown.
        msUtility.editMode = EEditMode.Normal;

        showRowWidgets();
    }

    /// <summary>
    /// Builds the graph in the shape the server would send. The order of the AddChild calls is the
    /// order Main indexes by.
    /// </summary>
    static Scene buildScene()
    {
        Scene scene = new Scene { reference = "scene", name = "Home" };
        scene.canvas.w = 16;
        scene.canvas.h = 9;

        InfoColor door = new InfoColor { reference = "door", name = "Front door", color0 = new ColorByte(200, 0, 0, 255), color1 = new ColorByte(0, 200, 0, 255) };
        door.icons.Add(icon("door_closed"));
        door.icons.Add(icon("door_open"));
        scene.AddChild(door);

        Info temperature = new Info { reference = "temperature", name = "Living room", value = "21.456" };
        temperature.TextFormat.Add(new TextFormatEntry { key = "decimals", value = "1" });
        temperature.TextFormat.Add(new TextFormatEntry { key = "suffix", value = " °C" });
        scene.AddChild(temperature);

        InfoText alarm = new InfoText { reference = "alarm", name = "Alarm", text0 = "Off", text1 = "On", color0 = new ColorByte(128, 128, 128, 255), color1 = new ColorByte(255, 0, 0, 255) };
        alarm.icons.Add(icon("alarm"));
        alarm.icons.Add(icon("alarm"));
        scene.AddChild(alarm);

        // The camera row is described by the url and format of its stream, so these two fields are
        // what the prints show for it.
        IPCamera camera = new IPCamera { reference = "camera", name = "Garden camera", viewMode = EComponentGuiViewMode.Compact, url = "rtsp://camera.local/live", image_url = "http://camera.local/still.jpg", format = "h264", buffer = 200 };
        camera.icons.Add(icon("camera"));
        scene.AddChild(camera);

        Irrigation irrigation = new Irrigation { reference = "irrigation", name = "Garden irrigation" };
        irrigation.zonesList.Add(new Switch { reference = "lawn", name = "Lawn" });
        irrigation.zonesList.Add(new Switch { reference = "hedge", name = "Hedge" });
        // The irrigation value is the JSON that GardenModel.ToJSON makes from a list holding one
        // program.
        irrigation.value = GardenModel.ToJSON(new List<GardenModel> { new GardenModel(1, 31, true, TimeSpan.FromMinutes(20)) });
        scene.AddChild(irrigation);

        scene.AddChild(new Favorite { reference = "favourites", name = "Favourites" });

        // The map is shown on request through this Pulse, which Main writes near its end.
        MapTemplate map = new MapTemplate { reference = "groundFloor", name = "Ground floor", ShowComponent = new Pulse { reference = "showGroundFloor" } };
        map.icons.Add(icon("ground_floor"));
        // The map's container is 8 by 6, and the lamp is placed at 2,1 inside it.
        map.ContainerSize.w = 8;
        map.ContainerSize.h = 6;
        Switch lamp = new Switch { reference = "lamp", name = "Hall lamp" };
        lamp.icons.Add(icon("lamp_on"));
        lamp.icons.Add(icon("lamp_off"));
        lamp.position.x = 2;
        lamp.position.y = 1;
        map.AddComponent(lamp);
        // The shutter gets three icons and starts Open. Its row is described by its state.
        Shutter shutter = new Shutter { reference = "shutter", name = "Kitchen shutter", value = EShutterValue.Open };
        shutter.icons.Add(icon("shutter_open"));
        shutter.icons.Add(icon("shutter_stop"));
        shutter.icons.Add(icon("shutter_close"));
        map.AddComponent(shutter);
        Info power = new Info { reference = "power", name = "Power", value = "1250" };
        power.TextFormat.Add(new TextFormatEntry { key = "suffix", value = " W" });
        power.icons.Add(icon("power"));
        map.AddComponent(power);
        scene.AddChild(map);
        return scene;
    }

    static Icon icon(string srcId)
    {
        // Every icon gets a 1 by 1 size; only the source id differs.
        Icon icon = new Icon { srcId = srcId };
        icon.size.w = 1;
        icon.size.h = 1;
        return icon;
    }

    static T row<T>()
    {
        // First throws InvalidOperationException when no row of type T exists, so each call
        // expects that row to be present at its step.
        return _view.Rows.OfType<T>().First();
    }

    static void print(string step)
    {
        // Prints the step's heading, then one line per row in the view's current Rows order.
        Console.WriteLine(step + ":");
        foreach (syvelinIGui3dBaseController row in _view.Rows)
        {
            Console.WriteLine("  " + describe(row));
        }
    }

    static string describe(syvelinIGui3dBaseController row)
    {
        // Cases are tried top to bottom and the first match wins. The general
        // syvelinIGui3dEveRowProController case gets only rows that no earlier case took.
        switch (row)
        {
            case syvelinGui3dEveRowInfoColorProController r:
                return r.text.text + ": " + r.value + " " + r.color + flags(r);
            case syvelinGui3dEveRowInfoProController r:
                return r.text.text + ": " + r.value + " " + r.textColor + flags(r);
            case syvelinGui3dEveRowInfoColorTextProController r:
                return r.text.text + ": " + r.valueText + " " + r.color + flags(r);
            case syvelinGui3dEveIPCameraProController r:
                // Looks up the stream kept for this camera row in MediaStreamManager.streams.
                var stream = MediaStreamManager.streams[r];
                return r.item.gameObject.name + ": streams " + stream.url + " (" + stream.format + ")" + (r.isTimerMode ? " [timer]" : "");
            case syvelinGui3dEveIrrigationRowProController r:
                return r.text.text + ": pop-up " + (r.isPopUpOpen ? "open, programs: " + string.Join(", ", r.garderRows.Select(x => "zone " + x.selectedZone + (x.manualState ? " on" : " off"))) : "closed") + flags(r);
            case syvelinGui3dEveMapTemplateProController r:
                // An open map lists its items by calling describe on each one. Whether it is open
                // is judged by its GameObject being active; a closed map prints only "closed".
                return "map " + r.item.gameObject.name + ": " + (r.item.gameObject.activeSelf ? "open, " + string.Join(", ", r.items.Select(describe)) : "closed");
            case syvelinGui3dEveRowSwitchProController r:
                return r.text.text + ": " + (r.isOn ? "on" : "off");
            case syvelinGui3dEveRowShutterProController r:
                return r.text.text + ": " + r.state;
            case syvelinIGui3dEveRowProController r:
                return r.text.text;
        }
        // A row of no listed type falls back to its GameObject's name.
        return row.item.gameObject.name;
    }

    static string flags(syvelinIGui3dEveRowStandInController row)
    {
        // Appends a marker for each of: a visible feedback bar, timer mode, and a visible
        // confirm-action bar on the base item row. For example, " [waiting] [timer]" when the
        // first two hold.
        return (row.isFeedbackBarVisible ? " [waiting]" : "") + (row.isTimerMode ? " [timer]" : "") + (row.baseItemRow.isConfirmActionBarVisible ? " [favourite]" : "");
    }

    // The chart and date picker rows, which nothing in the scene view creates.
    static void showRowWidgets()
    {
        // The chart row is built straight from its component. Its handler only prints, so the tap
        // shows whether the row raises onChartPopUpClick.
        syvelinIGui3dEveRowChartProController chart = new GameObject("Energy chart").AddComponent<syvelinGui3dEveRowChartPro>().syvelinController;
        chart.onChartPopUpClick += delegate { Console.WriteLine("The chart button is tapped: the chart pop-up is asked for"); };
        button(chart).Tap();

        syvelinIGui3dEveRowDatePickerProController datePicker = new GameObject("Week timer").AddComponent<syvelinGui3dEveRowDatePickerPro>().syvelinController;
        datePicker.onDatePickerPopUpClick += delegate { Console.WriteLine("The date picker button is tapped: the date picker pop-up is asked for"); };
        // The row is disabled before the tap. The line printed after it reads the button's
        // transparency.
        datePicker.IsDisable = true;
        button(datePicker).Tap();
        Console.WriteLine("The date picker is disabled: its button is dimmed to " + button(datePicker).transparency + " and takes no tap");
    }

    static syvelinIGui3dItem button(syvelinIGui3dBaseController row)
    {
        // The tappable button is taken to be the syvelinGui3dItem on the row's first child.
        return row.item.transform.GetChild(0).gameObject.GetComponent<syvelinGui3dItem>();
    }
}

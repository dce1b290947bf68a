/*
 * Checks the IP camera tile in two view modes. Compact starts a stream at once and its pop-up
 * opens a second stream inside a zoomable button, while Modal shows only the icon until tapped.
 * Streams are looked up in MediaStreamManager.streams, keyed by the controller that shows them.
 * Screen.orientation is read back after each pop-up change.
 */
using syvelin.Eden.SceneGraph;
using UnityEngine;
using Xunit;

public class IPCameraTests
{
    /// <summary>
    /// Camera node with one icon and a fixed address and format, in the given view mode.
    /// </summary>
    static IPCamera camera(EComponentGuiViewMode viewMode)
    {
        IPCamera node = new IPCamera { reference = "cam", name = "Garden camera", viewMode = viewMode, url = "rtsp://camera.local/live", format = "h264" };
        node.icons.Add(Start.Icon("camera"));
        return node;
    }

    [Fact]
    public void CompactCameraStreamsAndItsPopUpShowsAZoomableStreamUntilClosed()
    {
        IPCamera node = camera(EComponentGuiViewMode.Compact);
        msSceneController view = Start.View(node);
        syvelinGui3dEveIPCameraProController tile = Start.Row<syvelinGui3dEveIPCameraProController>(view);
        // The tile's stream uses the node's url, and the tile mesh is coloured black.
        Assert.Equal("rtsp://camera.local/live", MediaStreamManager.streams[tile].url);
        Assert.Equal((Color32)Color.black, tile.item.mesh.color);

        tile.item.Tap();
        syvelinGui3dEvePopUpProController popUp = Start.PopUp;
        Assert.Equal("Garden camera", popUp.title);
        // Opening the pop-up switches the screen to AutoRotation, and closing it restores
        // Portrait.
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        syvelinGui3dEveZoomableButtonProController zoomable = (syvelinGui3dEveZoomableButtonProController)popUp.list.items[0];
        syvelinIGui3dEveIPCameraProController popUpCamera = (syvelinIGui3dEveIPCameraProController)zoomable.children[0];
        Assert.Equal("h264", MediaStreamManager.streams[popUpCamera].format);

        // A View change restarts every live stream with the node's new address.
        node.url = "rtsp://camera.local/hd";
        node.NotifyValueChange(EChanger.View);
        Assert.Equal("rtsp://camera.local/hd", MediaStreamManager.streams[tile].url);
        Assert.Equal("rtsp://camera.local/hd", MediaStreamManager.streams[popUpCamera].url);

        popUp.TapClose();
        Assert.Null(syvelin.Unity.Gui.System.popUp);
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
    }

    [Fact]
    public void OrientationReloadViewModeAndMapStyleRules()
    {
        IPCamera modal = camera(EComponentGuiViewMode.Modal);
        msSceneController view = Start.View(modal);
        syvelinGui3dEveIPCameraProController tile = Start.Row<syvelinGui3dEveIPCameraProController>(view);
        Assert.Equal("camera", tile.icon.Icon.name);
        // In Modal mode the tile keeps the node's icon and starts no stream for it.
        Assert.False(MediaStreamManager.streams.ContainsKey(tile));

        // A forced orientation stays while the pop-up is open.
        msScreen.IsForced = true;
        tile.item.Tap();
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        GameObject popUp = Start.PopUp.item.gameObject;
        view.LoadScene(new Scene());
        // Loading a scene deactivates the open pop-up's game object.
        Assert.False(popUp.activeSelf);

        Scene mapScene = new Scene { isGuiMapStyle = true };
        view = Start.View(mapScene, camera(EComponentGuiViewMode.Compact));
        // In a scene with isGuiMapStyle set, the camera tile is not interactive.
        Assert.False(Start.Row<syvelinGui3dEveIPCameraProController>(view).isInteractive);

        // The scene controller is optional.
        syvelinIGui3dEveIPCameraProController bare = msFactory.CreateIPCamera("bare");
        IPCamera node = camera(EComponentGuiViewMode.Compact);
        mapScene.AddChild(node);
        // Building the controller directly, with only the node, view.Eve, the gfx and a resources
        // manager, is enough to start a stream on that gfx.
        new ipCameraMVController(node, view.Eve, bare, new syvelin.Unity.ResourcesManager());
        Assert.True(MediaStreamManager.streams.ContainsKey(bare));
    }
}

using UnityEngine;

/// <summary>
/// Builds the GUI's widgets, each on a new GameObject named after its argument. Rows that have a
/// host come through it, so that the engine's Awake builds them.
/// </summary>
public static class msFactory
{
    public static syvelinIGui3dEvePopUpProController CreatePopUp()
    {
        return new syvelinGui3dEvePopUpProController(new GameObject("_popUp"));
    }

    public static syvelinIGui3dEveZoomableButtonProController CreateZoomableButton()
    {
        return new syvelinGui3dEveZoomableButtonProController(new GameObject("_zoomableButton"));
    }

    public static syvelinIGui3dEveIPCameraProController CreateIPCamera(string name)
    {
        return new syvelinGui3dEveIPCameraProController(new GameObject(name));
    }

    public static syvelinIGui3dRowGardenProController CreateRowGarden(string name)
    {
        return new syvelinGui3dRowGardenProController(new GameObject(name));
    }

    public static syvelinIGui3dBaseController CreateErrorRow()
    {
        return new syvelinGui3dEveErrorRowProController(new GameObject("_errorRow"));
    }

    public static syvelinIGui3dEveRowProController CreateRow(string name)
    {
        syvelinGui3dEveRowProController row = new syvelinGui3dEveRowProController();
        row.onAwake(new GameObject(name).AddComponent<syvelinGui3dItem>());
        return row;
    }

    public static syvelinIGui3dEveRowInfoColorProController CreateInfoColor(string name)
    {
        return new syvelinGui3dEveRowInfoColorProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowInfoProController CreateInfo(string name)
    {
        return new syvelinGui3dEveRowInfoProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowInfoColorTextProController CreateInfoColorText(string name)
    {
        return new syvelinGui3dEveRowInfoColorTextProController(new GameObject(name));
    }

    public static syvelinIGui3dEveIrrigationRowProController CreateIrrigation(string name)
    {
        return new syvelinGui3dEveIrrigationRowProController(new GameObject(name));
    }
}

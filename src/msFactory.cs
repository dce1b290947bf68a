/*
 * Each method makes a fresh GameObject and wraps a GUI controller around it, so every call yields
 * a new widget and nothing is reused. The controllers are made in three ways. Most take the
 * GameObject in their constructor. CreateRow builds the controller first and then hands it a
 * syvelinGui3dItem through onAwake. CreateDropDown and CreateBrowser add a component and return
 * the controller that component exposes. Callers get interface types back, so they rely only on
 * those.
 */
using UnityEngine;

/// <summary>
/// Builds the GUI's widgets, each on a new GameObject named after its argument. Rows that have a
/// host come through it, so that the engine's Awake builds them.
/// </summary>
public static class msFactory
{
    /// <summary>
    /// The pop-up, the zoomable button and the error row always use fixed names, so several of them
    /// can share one GameObject name.
    /// </summary>
    public static syvelinIGui3dEvePopUpProController CreatePopUp()
    {
        return new syvelinGui3dEvePopUpProController(new GameObject("_popUp"));
    }

    public static syvelinIGui3dEveZoomableButtonProController CreateZoomableButton()
    {
        return new syvelinGui3dEveZoomableButtonProController(new GameObject("_zoomableButton"));
    }

    /// <summary>
    /// Named rows take the caller's name for their GameObject. The example prints that name for
    /// camera and map rows.
    /// </summary>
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
        // onAwake runs right after the item is added, so the row is fully set up when it is
        // returned.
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

    public static syvelinIGui3dEveMapTemplateProController CreateMapTemplate(string name)
    {
        return new syvelinGui3dEveMapTemplateProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowDropDownProController CreateDropDown(string name)
    {
        // These two controllers come from the syvelinController of an added component; no
        // constructor is called here.
        return new GameObject(name).AddComponent<syvelinGui3dEveRowDropDownPro>().syvelinController;
    }

    public static syvelinIGui3dEveRowBrowserProController CreateBrowser(string name)
    {
        return new GameObject(name).AddComponent<syvelinGui3dEveRowBrowserPro>().syvelinController;
    }

    public static syvelinIGui3dEveRowLockProController CreateLock(string name)
    {
        return new syvelinGui3dEveRowLockProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowPulseProController CreatePulse(string name)
    {
        return new syvelinGui3dEveRowPulseProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowScenarioProController CreateScenario(string name)
    {
        return new syvelinGui3dEveRowScenarioProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowRemoteScenarioProController CreateRemoteScenario(string name)
    {
        return new syvelinGui3dEveRowRemoteScenarioProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowSeekerProController CreateSeeker(string name)
    {
        return new syvelinGui3dEveRowSeekerProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowShutterProController CreateShutter(string name)
    {
        return new syvelinGui3dEveRowShutterProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowSliderProController CreateSlider(string name)
    {
        return new syvelinGui3dEveRowSliderProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowSwitchProController CreateSwitch(string name)
    {
        return new syvelinGui3dEveRowSwitchProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowTunerProController CreateTuner(string name, float min, float max, float step, int digits, string suffix)
    {
        // Only the tuner row takes settings at creation: range, step, digit count and suffix, all
        // passed through unchanged.
        return new syvelinGui3dEveRowTunerProController(new GameObject(name), min, max, step, digits, suffix);
    }

    public static syvelinIGui3dEveRowRGBProController CreateRGBRow(string name)
    {
        return new syvelinGui3dEveRowRGBProController(new GameObject(name));
    }

    public static syvelinIGui3dEveRowWidgetDimmerProController CreateRowWidgetDimmer(string name)
    {
        return new syvelinGui3dEveRowWidgetDimmerProController(new GameObject(name));
    }
}

// Stand-in rows of the syvelin.Unity 3D GUI toolkit (a renderer that cannot be had here): each keeps
// what the project sets on it (value, colour, text, icons, range) and offers its user action as a
// public method that raises the callback its MV controller subscribes to. They draw nothing.
using System;
using UnityEngine;

public interface syvelinIGui3dEveRowInfoColorProController : syvelinIGui3dEveRowStandInController
{
    void SetValue(int value);
    void SetColor(Color32 color);
    void SetIcon(IconModel icon, float scale);
}

public class syvelinGui3dEveRowInfoColorProController : syvelinGui3dEveRowStandInController, syvelinIGui3dEveRowInfoColorProController
{
    public int value { get; private set; }
    public Color32 color { get; private set; }
    public IconModel icon { get; private set; }
    public float iconScale { get; private set; }

    public syvelinGui3dEveRowInfoColorProController(GameObject gameObject) : base(gameObject)
    {
    }

    public void SetValue(int value) { this.value = value; }
    public void SetColor(Color32 color) { this.color = color; }
    public void SetIcon(IconModel icon, float scale) { this.icon = icon; iconScale = scale; }
}

public interface syvelinIGui3dEveRowInfoProController : syvelinIGui3dEveRowStandInController
{
    float textScaleFactor { get; set; }
    float mapHSize { get; set; }
    Color32 textColor { get; set; }
    void SetValue(string value);
}

public class syvelinGui3dEveRowInfoProController : syvelinGui3dEveRowStandInController, syvelinIGui3dEveRowInfoProController
{
    public string value { get; private set; }
    public float textScaleFactor { get; set; }
    public float mapHSize { get; set; }
    public Color32 textColor { get; set; }

    public syvelinGui3dEveRowInfoProController(GameObject gameObject) : base(gameObject)
    {
    }

    public void SetValue(string value) { this.value = value; }
}

public interface syvelinIGui3dEveRowInfoColorTextProController : syvelinIGui3dEveRowStandInController
{
    float textScaleFactor { get; set; }
    float mapHSize { get; set; }
    void SetColor(Color32 color);
    void SetText(string text, int fontSize);
}

public class syvelinGui3dEveRowInfoColorTextProController : syvelinGui3dEveRowStandInController, syvelinIGui3dEveRowInfoColorTextProController
{
    public Color32 color { get; private set; }
    public string valueText { get; private set; }
    public int fontSize { get; private set; }
    public float textScaleFactor { get; set; }
    public float mapHSize { get; set; }

    public syvelinGui3dEveRowInfoColorTextProController(GameObject gameObject) : base(gameObject)
    {
    }

    public void SetColor(Color32 color) { this.color = color; }
    public void SetText(string text, int fontSize) { valueText = text; this.fontSize = fontSize; }
}

// A row with an on/off state that the user toggles: switch and lock.
public interface syvelinIGui3dEveRowToggleProController : syvelinIGui3dEveRowStandInController
{
    bool isOn { get; set; }
    Action<syvelinIGui3dEveRowToggleProController> onValueChangedCallback { get; set; }
}

public class syvelinGui3dEveRowToggleProController : syvelinGui3dEveRowStandInController, syvelinIGui3dEveRowToggleProController
{
    public bool isOn { get; set; }
    public Action<syvelinIGui3dEveRowToggleProController> onValueChangedCallback { get; set; }

    public syvelinGui3dEveRowToggleProController(GameObject gameObject) : base(gameObject)
    {
    }

    // The user flips the state.
    public void Toggle()
    {
        userAction(() =>
        {
            isOn = !isOn;
            if (onValueChangedCallback != null) onValueChangedCallback(this);
        });
    }
}

public interface syvelinIGui3dEveRowSwitchProController : syvelinIGui3dEveRowToggleProController
{
    void SetIcon(IconModel iconOn, IconModel iconOff);
}

public class syvelinGui3dEveRowSwitchProController : syvelinGui3dEveRowToggleProController, syvelinIGui3dEveRowSwitchProController
{
    public IconModel iconOn { get; private set; }
    public IconModel iconOff { get; private set; }

    public syvelinGui3dEveRowSwitchProController(GameObject gameObject) : base(gameObject)
    {
    }

    public void SetIcon(IconModel iconOn, IconModel iconOff) { this.iconOn = iconOn; this.iconOff = iconOff; }
}

public interface syvelinIGui3dEveRowLockProController : syvelinIGui3dEveRowToggleProController
{
    void SetIcon(IconModel icon);
}

public class syvelinGui3dEveRowLockProController : syvelinGui3dEveRowToggleProController, syvelinIGui3dEveRowLockProController
{
    public IconModel icon { get; private set; }

    public syvelinGui3dEveRowLockProController(GameObject gameObject) : base(gameObject)
    {
    }

    public void SetIcon(IconModel icon) { this.icon = icon; }
}

// A row with one button that the user presses: pulse, scenario and remote scenario.
public interface syvelinIGui3dEveRowPressProController : syvelinIGui3dEveRowStandInController
{
    int value { get; set; }
    Action<syvelinIGui3dEveRowPressProController> onPressedCallback { get; set; }
    void SetIcon(IconModel icon);
}

public class syvelinGui3dEveRowPressProController : syvelinGui3dEveRowStandInController, syvelinIGui3dEveRowPressProController
{
    public int value { get; set; }
    public IconModel icon { get; private set; }
    public Action<syvelinIGui3dEveRowPressProController> onPressedCallback { get; set; }

    public syvelinGui3dEveRowPressProController(GameObject gameObject) : base(gameObject)
    {
    }

    public void SetIcon(IconModel icon) { this.icon = icon; }

    // The user presses the button.
    public void Press()
    {
        userAction(() =>
        {
            if (onPressedCallback != null) onPressedCallback(this);
        });
    }
}

public interface syvelinIGui3dEveRowPulseProController : syvelinIGui3dEveRowPressProController { }
public interface syvelinIGui3dEveRowScenarioProController : syvelinIGui3dEveRowPressProController { }
public interface syvelinIGui3dEveRowRemoteScenarioProController : syvelinIGui3dEveRowPressProController { }

public class syvelinGui3dEveRowPulseProController : syvelinGui3dEveRowPressProController, syvelinIGui3dEveRowPulseProController
{
    public syvelinGui3dEveRowPulseProController(GameObject gameObject) : base(gameObject) { }
}

public class syvelinGui3dEveRowScenarioProController : syvelinGui3dEveRowPressProController, syvelinIGui3dEveRowScenarioProController
{
    public syvelinGui3dEveRowScenarioProController(GameObject gameObject) : base(gameObject) { }
}

public class syvelinGui3dEveRowRemoteScenarioProController : syvelinGui3dEveRowPressProController, syvelinIGui3dEveRowRemoteScenarioProController
{
    public syvelinGui3dEveRowRemoteScenarioProController(GameObject gameObject) : base(gameObject) { }
}

// A row that shows a number the user can change: seeker, slider and tuner.
public interface syvelinIGui3dEveRowNumberProController : syvelinIGui3dEveRowStandInController
{
    float value { get; set; }
    Action<syvelinIGui3dEveRowNumberProController> onValueChangedCallback { get; set; }
}

public class syvelinGui3dEveRowNumberProController : syvelinGui3dEveRowStandInController, syvelinIGui3dEveRowNumberProController
{
    public float value { get; set; }
    public float zHeigthNumericPad { get; set; }
    public Action<syvelinIGui3dEveRowNumberProController> onValueChangedCallback { get; set; }

    public syvelinGui3dEveRowNumberProController(GameObject gameObject) : base(gameObject)
    {
    }

    // The user sets a new number.
    public void Change(float value)
    {
        userAction(() =>
        {
            this.value = limit(value);
            if (onValueChangedCallback != null) onValueChangedCallback(this);
        });
    }

    protected virtual float limit(float value)
    {
        return value;
    }
}

public interface syvelinIGui3dEveRowSeekerProController : syvelinIGui3dEveRowNumberProController
{
    void SetIcon(IconModel iconStop, IconModel iconStart);
}

public class syvelinGui3dEveRowSeekerProController : syvelinGui3dEveRowNumberProController, syvelinIGui3dEveRowSeekerProController
{
    public IconModel iconStop { get; private set; }
    public IconModel iconStart { get; private set; }

    public syvelinGui3dEveRowSeekerProController(GameObject gameObject) : base(gameObject)
    {
    }

    public void SetIcon(IconModel iconStop, IconModel iconStart) { this.iconStop = iconStop; this.iconStart = iconStart; }
}

public interface syvelinIGui3dEveRowSliderProController : syvelinIGui3dEveRowNumberProController
{
    float zHeigthNumericPad { get; set; }
}

public class syvelinGui3dEveRowSliderProController : syvelinGui3dEveRowNumberProController, syvelinIGui3dEveRowSliderProController
{
    public syvelinGui3dEveRowSliderProController(GameObject gameObject) : base(gameObject)
    {
    }
}

public interface syvelinIGui3dEveRowTunerProController : syvelinIGui3dEveRowNumberProController
{
    float zHeigthNumericPad { get; set; }
    void setIcons(IconModel icon0, IconModel icon1, IconModel icon2);
    void SetValue(float value);
}

// A number between min and max, stepped by step and shown with digits decimals and a suffix.
public class syvelinGui3dEveRowTunerProController : syvelinGui3dEveRowNumberProController, syvelinIGui3dEveRowTunerProController
{
    public readonly float min, max, step;
    public readonly int digits;
    public readonly string suffix;
    public IconModel[] icons { get; private set; }

    public syvelinGui3dEveRowTunerProController(GameObject gameObject, float min, float max, float step, int digits, string suffix) : base(gameObject)
    {
        this.min = min;
        this.max = max;
        this.step = step;
        this.digits = digits;
        this.suffix = suffix;
    }

    public void setIcons(IconModel icon0, IconModel icon1, IconModel icon2) { icons = new[] { icon0, icon1, icon2 }; }

    public void SetValue(float value) { this.value = value; }

    // The tuner takes no number outside its range.
    protected override float limit(float value)
    {
        return Math.Max(min, Math.Min(max, value));
    }
}

public interface syvelinIGui3dEveRowShutterProController : syvelinIGui3dEveRowStandInController
{
    EShutterState state { get; set; }
    Action<syvelinIGui3dEveRowShutterProController> onValueChangedCallback { get; set; }
    void SetIcons(IconModel iconOpen, IconModel iconStop, IconModel iconClose, EShutterState state);
}

public class syvelinGui3dEveRowShutterProController : syvelinGui3dEveRowStandInController, syvelinIGui3dEveRowShutterProController
{
    public EShutterState state { get; set; }
    public IconModel[] icons { get; private set; }
    public Action<syvelinIGui3dEveRowShutterProController> onValueChangedCallback { get; set; }

    public syvelinGui3dEveRowShutterProController(GameObject gameObject) : base(gameObject)
    {
    }

    public void SetIcons(IconModel iconOpen, IconModel iconStop, IconModel iconClose, EShutterState state)
    {
        icons = new[] { iconOpen, iconStop, iconClose };
        this.state = state;
    }

    // The user presses the left (close), center (stop) or right (open) button.
    public void Press(EShutterState button)
    {
        userAction(() =>
        {
            state = button;
            if (onValueChangedCallback != null) onValueChangedCallback(this);
        });
    }
}

public interface syvelinIGui3dEveRowRGBProController : syvelinIGui3dEveRowStandInController
{
    Color32 color { get; set; }
    Action<syvelinIGui3dEveRowRGBProController> onValueChangedCallback { get; set; }
    void SetIcon(IconModel icon);
}

public class syvelinGui3dEveRowRGBProController : syvelinGui3dEveRowStandInController, syvelinIGui3dEveRowRGBProController
{
    public Color32 color { get; set; }
    public IconModel icon { get; private set; }
    public Action<syvelinIGui3dEveRowRGBProController> onValueChangedCallback { get; set; }

    public syvelinGui3dEveRowRGBProController(GameObject gameObject) : base(gameObject)
    {
    }

    public void SetIcon(IconModel icon) { this.icon = icon; }

    // The user picks a colour.
    public void PickColor(Color32 color)
    {
        userAction(() =>
        {
            this.color = color;
            if (onValueChangedCallback != null) onValueChangedCallback(this);
        });
    }
}

public interface syvelinIGui3dEveRowWidgetDimmerProController : syvelinIGui3dEveRowStandInController
{
    bool isOn { get; set; }
    float intensity { get; set; }
    Action<syvelinIGui3dEveRowWidgetDimmerProController> onPowerChangedCallback { get; set; }
    Action<syvelinIGui3dEveRowWidgetDimmerProController> onIntensityChangedCallback { get; set; }
    void SetIcon(IconModel iconPower, IconModel iconIntensity);
}

// A light's power switch and intensity slider on one row.
public class syvelinGui3dEveRowWidgetDimmerProController : syvelinGui3dEveRowStandInController, syvelinIGui3dEveRowWidgetDimmerProController
{
    public bool isOn { get; set; }
    public float intensity { get; set; }
    public IconModel iconPower { get; private set; }
    public IconModel iconIntensity { get; private set; }
    public Action<syvelinIGui3dEveRowWidgetDimmerProController> onPowerChangedCallback { get; set; }
    public Action<syvelinIGui3dEveRowWidgetDimmerProController> onIntensityChangedCallback { get; set; }

    public syvelinGui3dEveRowWidgetDimmerProController(GameObject gameObject) : base(gameObject)
    {
    }

    public void SetIcon(IconModel iconPower, IconModel iconIntensity) { this.iconPower = iconPower; this.iconIntensity = iconIntensity; }

    // The user flips the power switch.
    public void Toggle()
    {
        userAction(() =>
        {
            isOn = !isOn;
            if (onPowerChangedCallback != null) onPowerChangedCallback(this);
        });
    }

    // The user slides the intensity.
    public void Change(float intensity)
    {
        userAction(() =>
        {
            this.intensity = intensity;
            if (onIntensityChangedCallback != null) onIntensityChangedCallback(this);
        });
    }
}

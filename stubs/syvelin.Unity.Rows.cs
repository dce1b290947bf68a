// Stand-in rows of the syvelin.Unity 3D GUI toolkit (a renderer that cannot be had here): each keeps
// what the project sets on it (value, colour, text, icons, range) and offers its user action as a
// public method that raises the callback its MV controller subscribes to. They draw nothing.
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

/// <summary>
/// A row with a button that shows the chosen entry and asks for the list of entries.
/// </summary>
public interface syvelinIGui3dEveRowDropDownProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinIGui3dMeshText text { get; }
    float zHeight { get; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    syvelinGui3dEveRowDropDownProEvent onDropDownPopUpClick { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    void SetValue(string value);
}

/// <summary>
/// A row with a button that asks for the date picker pop-up.
/// </summary>
public interface syvelinIGui3dEveRowDatePickerProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinIGui3dMeshText text { get; }
    float zHeight { get; }
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    syvelinGui3dEveRowDatePickerProEvent onDatePickerPopUpClick { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    void SetIcon(IconModel icon);
}

/// <summary>
/// A row with a button that opens a browser.
/// </summary>
public interface syvelinIGui3dEveRowBrowserProController : syvelinIGui3dBaseController
{
    syvelinGui3dEveRowProController baseItemRow { get; }
    syvelinIGui3dMeshText text { get; }
    float zHeight { get; }
    bool isFeedbackBarVisible { get; set; }
    bool isArrowSubMenuVisible { get; set; }
    /// <summary>
    /// webMVController writes both of these from the node's isHide and isDisable each time the
    /// node's gui behaviour changes.
    /// </summary>
    bool IsHide { get; set; }
    bool IsDisable { get; set; }
    bool isTimerMode { get; set; }
    /// <summary>
    /// webMVController attaches onOpenBrowser here and opens the node's url when it fires.
    /// </summary>
    syvelinGui3dEveRowBrowserProEvent onOpenBrowserCallback { get; set; }
    syvelinGui3dEveRowChildComponentProEvent onClickComponentCallback { get; set; }
    syvelinGui3dEveRowProEvent onClickedCallback { get; set; }
    void SetIcon(IconModel icon);
}

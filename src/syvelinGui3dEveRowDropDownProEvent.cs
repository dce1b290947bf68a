/// <summary>
/// Raised by a drop-down row with itself as the sender.
/// </summary>
public delegate void syvelinGui3dEveRowDropDownProEvent(syvelinIGui3dEveRowDropDownProController sender);

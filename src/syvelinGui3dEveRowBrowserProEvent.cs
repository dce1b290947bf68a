/// <summary>
/// Raised by a browser row with itself as the sender.
/// </summary>
public delegate void syvelinGui3dEveRowBrowserProEvent(syvelinIGui3dEveRowBrowserProController sender);

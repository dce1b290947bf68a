/// <summary>
/// Raised by a chart row with itself as the sender.
/// </summary>
public delegate void syvelinGui3dEveRowChartProEvent(syvelinIGui3dEveRowChartProController sender);

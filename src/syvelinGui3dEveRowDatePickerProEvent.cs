/// <summary>
/// Raised by a date picker row with itself as the sender.
/// </summary>
public delegate void syvelinGui3dEveRowDatePickerProEvent(syvelinIGui3dEveRowDatePickerProController sender);

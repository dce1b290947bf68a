/// <summary>
/// Which shutter button is lit: left is Close, center Stop, right Open.
/// </summary>
public enum EShutterState { center, left, right }

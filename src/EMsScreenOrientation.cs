/// <summary>
/// Orientations the app asks for; Eve is the app's own, kept in msScreen.
/// </summary>
public enum EMsScreenOrientation { Portrait, Eve, AutoRotation }

using UnityEngine;

/// <summary>
/// The screen as the app sees it: the orientation it asks for and how its pop-ups align.
/// </summary>
public static class msScreen
{
    // Set when the settings fix the orientation; then the app turns nothing.
    public static bool IsForced;
    // The app's own orientation, the one Eve returns to.
    public static ScreenOrientation EveOrientation = ScreenOrientation.Portrait;
    public static syvelinGui3dItem.EAlignment AlignmentMode = syvelinGui3dItem.EAlignment.Center;

    public static void SetOrientation(EMsScreenOrientation orientation)
    {
        switch (orientation)
        {
            case EMsScreenOrientation.Portrait:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
            case EMsScreenOrientation.Eve:
                Screen.orientation = EveOrientation;
                break;
            case EMsScreenOrientation.AutoRotation:
                Screen.orientation = ScreenOrientation.AutoRotation;
                break;
        }
    }
}

/// <summary>
/// The app's edit modes; every mode but Normal, Info and Recording puts the rows in timer mode.
/// </summary>
public enum EEditMode { Normal, Info, Recording, Timer, EditUI, ForceTimer, TimerCalendar, Favorites }

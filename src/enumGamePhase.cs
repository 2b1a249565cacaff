/// <summary>
/// Phases of GameMasterController: what its OnGUI draws and which sequence is running.
/// </summary>
public enum enumGamePhase
{
   OPENING,
   MENU,
   ACTION,
   RUN,
   PREFS,
   HELP,
   ENDING,
   ENDTIME,
   ENDED
}

// Stand-in for GameAnalytics' GA_SystemTracker (analytics SDK component): only its static version,
// which the menus print beside the game's own.
public class GA_SystemTracker : UnityEngine.MonoBehaviour
{
	public static string version = string.Empty;
}

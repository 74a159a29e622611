/*
 * Store links shared by the menu buttons.
 */
using UnityEngine;

public class StaticBits {
	public static string moreGamesURL = "YOUR_MORE_GAMES_URL";
	
	public static void RateMe () {
		Application.OpenURL("YOUR_STORE_PAGE_URL");
	}
}

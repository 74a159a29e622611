/*
 * Platform housekeeping. cleanup is ClearLevel's last step: it releases what the cleared level left
 * loaded.
 */
using UnityEngine;

public class Wrapper {
	public static void cleanup () {
		Resources.UnloadUnusedAssets();
	}
}

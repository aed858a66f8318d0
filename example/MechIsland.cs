// The scene "MechIsland" as the Unity scene asset would hold it.
using UnityEngine;

static class MechIsland {
	public static void Build() {
	}
}

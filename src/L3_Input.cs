/*
 * Converts the mouse's screen position to world coordinates through the L3 camera and drops the
 * depth.
 */
using UnityEngine;

public class L3_Input {
    static Vector3 GetMousePosition_cache;
	public static Vector2 GetMousePosition() {
        GetMousePosition_cache = L3.camera.ScreenToWorldPoint(Input.mousePosition);
		return new Vector2(GetMousePosition_cache.x,GetMousePosition_cache.y);
	}
}

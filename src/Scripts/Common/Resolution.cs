/*
 * Returns the current screen width and height; SetScreenSize does nothing.
 */
using UnityEngine;

public class Resolution {
	public static int width{
		get{ return Screen.width; }
	}

	public static int height{
		get{ return Screen.height; }
	}

	public static void SetScreenSize(){
	}
}

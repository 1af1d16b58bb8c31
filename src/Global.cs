using UnityEngine;

public static class Global
{
	// Turns touch pixels into mouse-axis units.
	public static float mobileInputMultiplier = 0.1f;

	public static bool IsMobile()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	// The quality choice was just stored.
	public static void ChangedQuality()
	{
		PlayerPrefs.Save();
	}
}

using UnityEngine;

/// <summary>
/// On click, leaves fullscreen for an 800×600 window, or enters fullscreen at the last resolution
/// listed.
/// </summary>
public class ToggleFullscreenOnClick : MonoBehaviour
{
	void OnClick()
	{
		if(Screen.fullScreen)
		{
			Screen.SetResolution( 800, 600, false );
		}
		else
		{
			Resolution highestResolution = Screen.resolutions[ Screen.resolutions.Length - 1 ];
			Screen.SetResolution( highestResolution.width, highestResolution.height, true );
		}
	}
}

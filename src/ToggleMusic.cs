using UnityEngine;

/// <summary>
/// Flips the enabled state of the AudioSource on the object tagged Music.
/// </summary>
public class ToggleMusic : MonoBehaviour {

	public void Toggle()
	{
		GameObject musicObject = GameObject.FindGameObjectWithTag( "Music" );
		musicObject.audio.enabled = !musicObject.audio.enabled;
	}
}

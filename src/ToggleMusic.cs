using UnityEngine;

public class ToggleMusic : MonoBehaviour {

	public void Toggle()
	{
		// Flips the music source on or off; this needs an object tagged Music.
		GameObject temp = GameObject.FindGameObjectWithTag( "Music" );
		temp.audio.enabled = !temp.audio.enabled;
	}
}

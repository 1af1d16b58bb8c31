/*
 * Plays the dismiss tween on request and destroys its own object on Kill.
 */
using UnityEngine;

public class LevelMessage : MonoBehaviour {

	public UITweener dismissTween;

	public void Dismiss()
	{
		dismissTween.PlayForward();
	}

	public void Kill()
	{
		Destroy( gameObject );
	}
}

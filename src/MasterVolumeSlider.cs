/*
 * Binds a slider to master volume. Awake restores the saved volume, default 1, into AudioListener
 * and the slider, and each change sets and saves the new value.
 */
using UnityEngine;

[RequireComponent( typeof( UISlider ) )]
public class MasterVolumeSlider : MonoBehaviour {

	private UISlider mSlider;

	void Awake()
	{
		AudioListener.volume = PlayerPrefs.GetFloat( "SavedMasterVolume", 1.0f );

		mSlider = GetComponent<UISlider>();
		mSlider.value = AudioListener.volume;
		EventDelegate.Add( mSlider.onChange, OnChange );
	}

	void OnChange()
	{
		PlayerPrefs.SetFloat( "SavedMasterVolume", AudioListener.volume = UIProgressBar.current.value );
	}
}

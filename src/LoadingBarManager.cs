/*
 * Shows streaming progress across all scenes. Each frame, the slider shows the average stream
 * progress over levelCount, and spinObject turns faster as progress rises. Once every scene can be
 * loaded, doneTween plays a single time. On mobile, Awake loads MainMenuScene at once.
 */
using UnityEngine;

[RequireComponent( typeof( UISlider ) )]
public class LoadingBarManager : MonoBehaviour {

	public UITweener doneTween;
	public float spinSpeed = 10.0f;
	public Transform spinObject;

	private UISlider mSlider;
	private bool didFinishLoading = false;

	void Awake() {
		//SHITFIX mobile build glitch

		if (Global.IsMobile ()) 
		{ 
			Application.LoadLevel("MainMenuScene"); 
		}	
		mSlider = gameObject.GetComponent<UISlider>();
	}

	// Update is called once per frame
	void Update () {

		float progress = GetProgress();

		mSlider.value = progress;

		spinObject.Rotate( 0, progress * Time.deltaTime * spinSpeed, 0 );

		if( DoneLoading() && !didFinishLoading ) {
			doneTween.PlayForward();
			didFinishLoading = true;
		}
	}

	bool DoneLoading() {
		for( int i = 0; i < Application.levelCount; i++ ) {
			if( !Application.CanStreamedLevelBeLoaded( i ) ) {
				return false;
			}
		}

		return true;
	}

	float GetProgress() {
		float progress = 0;

		for( int i = 0; i < Application.levelCount; i++ ) {
			progress += Application.GetStreamProgressForLevel( i );
		}

		progress /= Application.levelCount;

		return progress;
	}
}

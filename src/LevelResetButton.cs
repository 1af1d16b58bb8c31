/*
 * Resets the level when the attached button is clicked. Awake hooks OnPressed to the button's
 * onClick. OnPressed calls Reset on the scene's LevelManager, then asks the object named
 * InterstetialManager, looked up in LateUpdate until it is found, to show its ResetGame message.
 */
using UnityEngine;

[RequireComponent( typeof( UIButton ) )]
public class LevelResetButton : MonoBehaviour 
{
	private UIButton mButton;
	GameObject InterstetialManager;
	

	void LateUpdate()
	{
		if (InterstetialManager == null) { InterstetialManager =  GameObject.Find("InterstetialManager");}
	}
	
	void Awake()
	{
		mButton = gameObject.GetComponent<UIButton>();
		EventDelegate.Add( mButton.onClick, OnPressed );
	}
	
	void OnPressed()
	{
		Debug.Log("Pressed Button");
		LevelManager manager = GameObject.FindObjectOfType<LevelManager>();
		manager.Reset();
		InterstetialManager.SendMessage("DisplayInterstitialMessage","ResetGame");
	}
}

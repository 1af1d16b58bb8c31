using UnityEngine;

public class ShowURL : MonoBehaviour 
{	
	// Use this for initialization
	void Start () 
	{
		// Shows the page address the player was started from.
		guiText.text = Application.absoluteURL;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}

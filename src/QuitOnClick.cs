using UnityEngine;

/// <summary>
/// Quits the application when this object receives a click message.
/// </summary>
public class QuitOnClick : MonoBehaviour
{
	void OnClick()
	{
		Application.Quit();
	}
}

using UnityEngine;

/// <summary>
/// Swaps scenes by spawning a fade object under the UI root and handing it the target scene name.
/// </summary>
public class FadeToLevelOnClick : MonoBehaviour
{
	public string levelName;
	public GameObject levelSwapper;
	
	void Start () 
	{
		// hacky hack to redirect people to play scene they haven't finished the tutorial
		if( levelName == "LevelSelectScene" && PlayerPrefs.GetInt( "HighestCompletedLevel", 0 ) == 0 && Application.loadedLevelName != "PlayScene" )
		{
			levelName = "PlayScene";
		}
	}

	void OnClick()
	{
		// An empty scene name makes the click do nothing.
		if( !string.IsNullOrEmpty( levelName ) )
		{
			GameObject levelSwapperInstance = NGUITools.AddChild( GameObject.FindGameObjectWithTag( "UIRoot" ), levelSwapper );
			levelSwapperInstance.SendMessage( "SetTargetLevel", levelName ); 
		}
	}
}

/*
 * Holds a scene name, PlayScene by default, and loads it when GotoLevel runs.
 */
using UnityEngine;

public class LevelFadeSwapper : MonoBehaviour
{
	public string targetLevel = "PlayScene";

	public void SetTargetLevel( string levelName )
	{
		targetLevel = levelName;
	}

	public void GotoLevel()
	{
		Application.LoadLevel( targetLevel );
	}
}

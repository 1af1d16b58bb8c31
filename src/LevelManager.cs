/*
 * Runs the level in the play scene. When the static requested index differs from the one playing,
 * the old level is flagged, destroyed after one second and replaced by the requested prefab. While
 * a level plays, the score bar drains. After the stars are shown, the next level is requested, or
 * the level select scene loads after the last.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// In the play scene, swaps in the requested level, drains the score bar and moves on.
/// </summary>
public class LevelManager : MonoBehaviour
{
	public Level[] levels;
	public Level curLevel;
	public float secondsPerStar = 10.0f;

	// Static, so the level picked in the level select scene is played.
	private static int requested;
	/// <summary>
	/// -1 matches no index, so the first Update loads the requested level, and Reset makes the same
	/// level reload.
	/// </summary>
	private int playing = -1;
	private bool isPlaying;
	private LevelScoreManager scoreManager;

	public int requestedLevel { get { return requested; } set { requested = value; } }

	void Start()
	{
		scoreManager = Object.FindObjectOfType<LevelScoreManager>();
	}

	void Update()
	{
		if( !scoreManager ) return;

		if( playing != requested ) {
			playing = requested;
			isPlaying = false;
			StartCoroutine( SwapLevel() );
		}

		// With 10 seconds per star, the bar drops 0.1 per second.
		if( isPlaying ) scoreManager.progressBar.value -= Time.deltaTime / secondsPerStar;
	}

	IEnumerator SwapLevel()
	{
		if( curLevel ) {
			curLevel.isDestroying = true;
			yield return new WaitForSeconds( 1.0f );
			Destroy( curLevel.gameObject );
		}

		curLevel = Instantiate( levels[ playing ] ) as Level;
		curLevel.isInPosition = true;
		scoreManager.LoadedLevel( playing );
		Object.FindObjectOfType<LevelNumberText>().SetLevel( playing + 1 );
		isPlaying = true;
	}

	public void Reset()
	{
		playing = -1;
	}

	public void LevelComplete()
	{
		isPlaying = false;
		scoreManager.LevelComplete();
	}

	void DoneShowingStars()
	{
		// Stores a one-based count, so finishing index 2 records at least 3.
		PlayerPrefs.SetInt( "HighestCompletedLevel", System.Math.Max( PlayerPrefs.GetInt( "HighestCompletedLevel", 0 ), playing + 1 ) );

		if( playing + 1 < levels.Length ) requested = playing + 1;
		else Application.LoadLevel( "LevelSelectScene" );
	}
}

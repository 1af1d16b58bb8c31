/*
 * Scores a level with stars that drain away on a progress bar. LoadedLevel fills the bar, sets
 * starIndex to 2 and shows the saved stars. Each time the bar empties, OnProgress marks one star's
 * border and refills the bar until starIndex passes zero. LevelComplete awards starIndex + 1
 * stars, saves only an improvement, animates the fills and then tells the LevelManager
 * DoneShowingStars.
 */
using UnityEngine;
using System.Collections;

public class LevelScoreManager : MonoBehaviour {

	public UIProgressBar progressBar;
	private int starIndex;
	public GameObject[] stars;
	private int levelIndex;

	// Use this for initialization
	void Start () 
	{
		EventDelegate.Add( progressBar.onChange, OnProgress );
	}

	public void LoadedLevel( int level )
	{
		progressBar.value = 1.0f;
		starIndex = 2;
		levelIndex = level;

		for ( int i = 0; i < stars.Length; i++ )
		{
			stars[i].transform.FindChild( "Border" ).gameObject.GetComponent<UITweener>().PlayReverse();

			if( PlayerPrefs.GetInt( "LevelStars" + level, 0 ) > i )
			{
				stars[i].transform.FindChild( "Fill" ).gameObject.GetComponent<UITweener>().PlayForward();
			}
			else
			{
				stars[i].transform.FindChild( "Fill" ).gameObject.GetComponent<UITweener>().PlayReverse();
			}
		}
	}

	public void LevelComplete()
	{
		// If starIndex has fallen to -1, the level earns 0 stars.
		int newStars = starIndex + 1;
		int oldStars = PlayerPrefs.GetInt( "LevelStars" + levelIndex, 0 );

		// can only get a better score
		if( oldStars < newStars )
		{
			PlayerPrefs.SetInt( "LevelStars" + levelIndex, newStars );
			PlayerPrefs.Save();
		}

		StartCoroutine( ShowStars( oldStars, starIndex ) );
	}

	IEnumerator ShowStars( int prefHighest, int highestStar )
	{
		// Animates fills from the saved count up to starIndex. For example, with 1 saved and
		// starIndex 2, stars 1 and 2 play. The sound plays only while a fill is still near zero
		// scale.
		for ( int i = prefHighest; i <= highestStar; i++ )
		{
			Transform starTransform = stars[ i ].transform.FindChild( "Fill" );

			starTransform.gameObject.GetComponent<UITweener>().PlayForward();

			if( starTransform.localScale.magnitude < 0.1f )
			{
				starTransform.audio.Play();
			}

			yield return new WaitForSeconds( 0.5f );
		}

		// after finishing...
		yield return new WaitForSeconds( 1.0f );

		GameObject.FindGameObjectWithTag( "LevelManager" ).SendMessage( "DoneShowingStars" );

	}

	public void OnProgress()
	{
		// Tracing from starIndex 2: the bar empties, star 2's border plays, starIndex becomes 1
		// and the bar refills. Once starIndex reaches -1, the bar stays empty and this branch
		// stops firing.
		if( progressBar.value <= 0.001f && starIndex + 1 > 0 ) {
			stars[ starIndex ].transform.FindChild( "Border" ).gameObject.GetComponent<UITweener>().PlayForward();
			starIndex--;

			if( starIndex >= 0 ) {
				progressBar.value = 1.0f;
			}
		}
	}
}

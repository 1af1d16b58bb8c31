/*
 * Shows earned stars over possible stars, counting three per LevelManager level and summing each
 * level's saved LevelStars. The label is left unchanged when no LevelManager exists.
 */
using UnityEngine;

public class TotalStarCounter : MonoBehaviour {

	public UILabel starCountLabel;

	// Use this for initialization
	void Start () 
	{
		LevelManager manager = Object.FindObjectOfType<LevelManager>();

		if( manager ) {
			int totalStars = manager.levels.Length * 3;
			int numStars = 0;

			for( int i = 0; i < manager.levels.Length; i++ ) {
				numStars += PlayerPrefs.GetInt( "LevelStars" + i, 0 );
			}

			starCountLabel.text = numStars.ToString() + "/" + totalStars.ToString();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}

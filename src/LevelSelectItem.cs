/*
 * Sets up one level-select tile from its object name, which holds the zero-based level index.
 * SelectLevel passes that index to LevelManager.requestedLevel while the toggle is on.
 */
using UnityEngine;

public class LevelSelectItem : MonoBehaviour {

	public UIToggle toggle;
	public GameObject lockedGO;

	public UITexture texture;
	public UILabel levelNumber;

	public GameObject starContainer;
	public GameObject[] starFills;

	private int levelIndex;

	// Use this for initialization
	void Awake () 
	{

	}

	public void Initialize()
	{
		levelIndex = int.Parse( gameObject.name );
		levelNumber.text = ( levelIndex + 1 ).ToString();

		int highestLevel = PlayerPrefs.GetInt( "HighestCompletedLevel", 0 );

		// A tile is locked when the highest completed level is below index - 1, and level 0 is
		// never locked. For example, with highest 2, index 4 is locked and index 3 is open.
		if( highestLevel < levelIndex - 1 && levelIndex != 0 ) {
			texture.alpha = 0.5f;
			toggle.enabled = false;

			starContainer.SetActive( false );
		}
		else {
			int numStars = PlayerPrefs.GetInt( "LevelStars" + levelIndex, 0 );

			for( int i = 0; i < starFills.Length; i++ ) {
				if( i > numStars - 1 ) {
					starFills[i].SetActive( false );
				}
			}

			lockedGO.SetActive( false );
		}
	}

	public void SelectLevel()
	{
		if( gameObject.GetComponent<UIToggle>().value  ) {
			Object.FindObjectOfType<LevelManager>().requestedLevel = levelIndex;
		}
	}
}

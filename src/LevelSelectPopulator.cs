/*
 * Builds the level-select grid. For each LevelManager level, it adds a prefab child named with the
 * index, offset by index plus AdvertsUsed, and sets the level's screenshot on children tagged
 * LevelScreenshot. After repositioning, it centres once on the tile for HighestCompletedLevel, or
 * on the last tile when that value is past the end, then disables centring.
 */
using UnityEngine;

[RequireComponent( typeof( UIGrid ) )]
public class LevelSelectPopulator : MonoBehaviour {

	public GameObject levelSelectItemPrefab;
	public GameObject advertSlot;

	public int AdvertsUsed = 0;

	// Use this for initialization
	void Start () 
	{
		UIGrid mGrid = gameObject.GetComponent<UIGrid>();
		LevelManager manager = Object.FindObjectOfType<LevelManager>();

		UICenterOnChild mCenterOnChild = null;

		for( int i = 0; i < manager.levels.Length; i++ ) {

			Level level = manager.levels[i];

			GameObject levelSelectItem = NGUITools.AddChild( mGrid.gameObject, levelSelectItemPrefab);

			levelSelectItem.name = i.ToString();
			levelSelectItem.transform.position += new Vector3((i + AdvertsUsed),0,0);

			// This must come after the name is set, because LevelSelectItem.Initialize parses the
			// index from the name.
			levelSelectItem.BroadcastMessage( "Initialize" );

			if( i == PlayerPrefs.GetInt( "HighestCompletedLevel", 0 ) || ( PlayerPrefs.GetInt( "HighestCompletedLevel", 0 ) > manager.levels.Length - 1 && i == manager.levels.Length - 1 ) ) {
				mCenterOnChild = levelSelectItem.AddComponent<UICenterOnChild>();
			}

			foreach( Transform child in levelSelectItem.transform )
			{
				if( child.tag == "LevelScreenshot" )
				{
					child.gameObject.GetComponent<UITexture>().mainTexture = level.screenshot;
				}
			}
		}

		mGrid.Reposition();

		if( mCenterOnChild ) {
			mCenterOnChild.Recenter();
			mCenterOnChild.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}

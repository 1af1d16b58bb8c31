/*
 * Lists one label for each recognised quality name, applies the saved quality level and saves a
 * new level when the selection changes. The popup's item index serves as the quality index both
 * here and in OnChange, so the labels must follow the order of QualitySettings.names.
 * Global.ChangedQuality is notified after each change.
 */
using UnityEngine;

[RequireComponent( typeof( UIPopupList ) )]
public class QualityDropdown : MonoBehaviour {

	private UIPopupList mPopupList;
	
	void Awake() {
		// With nothing saved, this asks for the last (highest) level.
		QualitySettings.SetQualityLevel( PlayerPrefs.GetInt( "SavedQualityLevel", QualitySettings.names.Length - 1 ) );
		
		mPopupList = gameObject.GetComponent<UIPopupList>();

		mPopupList.items.Clear();
		for( int i = 0; i < QualitySettings.names.Length; i++ )
		{
			if( QualitySettings.names[i] == "Fastest" )
			{ mPopupList.items.Add( "迅速" ); }
			if( QualitySettings.names[i] == "Good" )
			{ mPopupList.items.Add( "好" ); }
			if( QualitySettings.names[i] == "Better" )
			{ mPopupList.items.Add( "较好" ); }
			if( QualitySettings.names[i] == "Best" )
			{ mPopupList.items.Add( "最好" ); }
			if( QualitySettings.names[i] == "Simple" )
			{ mPopupList.items.Add( "简单" ); }
		}

		mPopupList.value = mPopupList.items[ QualitySettings.GetQualityLevel()  ];
		EventDelegate.Add( mPopupList.onChange, OnChange );
	}

	void OnChange() {

		int newQualityLevel = mPopupList.items.IndexOf( mPopupList.value );

		QualitySettings.SetQualityLevel( newQualityLevel );
		PlayerPrefs.SetInt( "SavedQualityLevel", newQualityLevel );
		Global.ChangedQuality();
	}
}

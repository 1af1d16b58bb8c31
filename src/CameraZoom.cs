/*
 * Moves this camera rig along its local z so the current level's bounds fill a target share of the
 * child camera's view. Each frame GetBoundsMagnitude measures how far the level's corners spread
 * on the viewport. Below targetBoundsMag the rig moves forward, and above the target plus
 * boundsThreshold it moves back, each within a z range. While the level is being destroyed, it
 * eases to z = -10 and resets the target. dampVel carries SmoothDamp velocity across frames.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour {

	public Camera childCamera;
	private LevelManager levelManager;

	public float maxBoundsThreshold = 1.0f;
	public float minBoundsThreshold = 0.1f;
	public float scrollSpeed = 100.0f;

	/// <summary>
	/// Gap above the target in which no zoom happens, so the rig does not swing back and forth
	/// around one value.
	/// </summary>
	private float boundsThreshold = 0.01f;
	private float targetBoundsMag = 0.3f;

	private Vector3 dampVel = Vector3.zero;

	// Use this for initialization
	void Start () {
		levelManager = Object.FindObjectOfType<LevelManager>();
	}

	// Update is called once per frame
	void Update () {

		float scroll = 0;

		// update the target bounds mag
		targetBoundsMag = Mathf.Clamp( ( targetBoundsMag + scroll * Time.deltaTime * scrollSpeed ), minBoundsThreshold, maxBoundsThreshold );

		if( levelManager && levelManager.curLevel ) {

			if( !levelManager.curLevel.isDestroying )
			{
				float boundsMag = GetBoundsMagnitude( levelManager.curLevel.levelBounds );

				if( boundsMag < targetBoundsMag )
				{
					if( transform.localPosition.z < -2 )
					{
						// The SmoothDamp target is always 10 units ahead, so the rig keeps moving
						// until the spread reaches the target or z passes -2.
						transform.localPosition = Vector3.SmoothDamp( transform.localPosition, transform.localPosition + new Vector3( 0, 0, 10 ), ref dampVel, 1 );
					}

				}
				else if( boundsMag > targetBoundsMag + boundsThreshold )
				{

					// Zooming out stops once z reaches -20.
					if( transform.localPosition.z > -20 )
					{
						transform.localPosition = Vector3.SmoothDamp( transform.localPosition, transform.localPosition - new Vector3( 0, 0, 10 ), ref dampVel, 1 );
					}
				}
			}
			else
			{
				targetBoundsMag = 0.3f;

				transform.localPosition = Vector3.SmoothDamp( transform.localPosition, new Vector3( 0, 0, -10 ), ref dampVel, 1 );
			}
		}
	}

	/// <summary>
	/// Averages how far the eight box corners fall from the viewport centre, ignoring depth. For
	/// example, corners all at viewport (1, 0.5) give 0.5 each, so the result is 0.5.
	/// </summary>
	private float GetBoundsMagnitude( Bounds bounds )
	{
		Vector3[] corners = new Vector3[ 8 ];

		corners[ 0 ] = bounds.center + bounds.extents;
		corners[ 1 ] = bounds.center - bounds.extents;
		corners[ 2 ] = bounds.center + new Vector3( bounds.extents.x, bounds.extents.y, -bounds.extents.z );
		corners[ 3 ] = bounds.center + new Vector3( bounds.extents.x, -bounds.extents.y, -bounds.extents.z );
		corners[ 4 ] = bounds.center + new Vector3( -bounds.extents.x, bounds.extents.y, -bounds.extents.z );
		corners[ 5 ] = bounds.center + new Vector3( bounds.extents.x, -bounds.extents.y, bounds.extents.z );
		corners[ 6 ] = bounds.center + new Vector3( -bounds.extents.x, bounds.extents.y, bounds.extents.z );
		corners[ 7 ] = bounds.center + new Vector3( -bounds.extents.x, -bounds.extents.y, bounds.extents.z );

		float averageMagnitude = 0;
		foreach( Vector3 corner in corners )
		{
			Vector3 screenPoint = childCamera.WorldToViewportPoint( corner ) - new Vector3( 0.5f, 0.5f, 0 );
			screenPoint.z = 0;

			averageMagnitude += screenPoint.magnitude;
		}

		averageMagnitude /= corners.Length;

		return averageMagnitude;
	}
}

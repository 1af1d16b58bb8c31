using UnityEngine;

public class CameraOrbiter : MonoBehaviour 
{
	private LevelManager levelManager;

	public float rotSpeed = 5.0f;
	public float rotLerpSpeed = 10.0f;
	public float posLerpSpeed = 10.0f;

	private Vector3 rotTarget = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
		levelManager = Object.FindObjectOfType<LevelManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool isMobile = Global.IsMobile();

		if( !isMobile )
		{
			// The camera turns with the right mouse button, or with the left button while Shift is
			// held, which GizmoSpawner leaves alone.
			if( Input.GetMouseButton( 1 ) || ( Input.GetMouseButton( 0 ) && ( Input.GetKey( KeyCode.LeftShift ) || Input.GetKey( KeyCode.RightShift ) ) ) )
			{
				rotTarget += new Vector3( -Input.GetAxis( "Mouse Y" ) * rotSpeed, Input.GetAxis( "Mouse X" ) * rotSpeed, 0 );
			}
		}

		if( isMobile && Input.touchCount > 1 )
		{
			// Average the deltaPosition and multiply it by the multiplier for mobile input
			Vector2 input = ( Input.GetTouch( 0 ).deltaPosition + Input.GetTouch( 1 ).deltaPosition ) * 0.75f * Global.mobileInputMultiplier;

			rotTarget += new Vector3( -input.y * rotSpeed, input.x * rotSpeed, 0 );
		}

		// Eases toward the accumulated angle instead of snapping to it.
		transform.rotation = Quaternion.Slerp( transform.rotation, Quaternion.Euler( rotTarget ), Time.deltaTime * rotLerpSpeed );

		if( levelManager && levelManager.curLevel )
		{
			if( levelManager.curLevel.isInPosition )
			{
				transform.position = Vector3.Lerp( transform.position, levelManager.curLevel.levelBounds.center, Time.deltaTime * posLerpSpeed );
			}

			// While the level is being destroyed, the camera jumps straight back to its default
			// pose.
			if( levelManager.curLevel.isDestroying )
			{
				// Move it back to the origin
				transform.position = Vector3.zero;

				// Rotate back to the default
				transform.rotation = Quaternion.identity;

				// Rotate target back to default
				rotTarget = Vector3.zero;
			}
		}
	}
}

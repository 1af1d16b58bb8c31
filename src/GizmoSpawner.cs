/*
 * On a left click without Shift, casts a ray from this object's camera and spawns the gizmo prefab
 * at the hit point on a rigidbody tagged Movable. It then sends the gizmo SetTarget with that
 * body's transform. Clicks count only while the hint panel's x and the menu panel's y are both
 * above -50.
 */
using UnityEngine;

public class GizmoSpawner : MonoBehaviour {

	public Transform gizmoPrefab;

	private Transform hintPanel;
	private Transform menuPanel;

	// Use this for initialization
	void Start () 
	{
		hintPanel = GameObject.FindGameObjectWithTag( "HintPanel" ).transform;
		menuPanel = GameObject.FindGameObjectWithTag( "MenuPanel" ).transform;
	}

	// Update is called once per frame
	void Update () 
	{
		if( hintPanel.localPosition.x > -50 && menuPanel.localPosition.y > -50 ) {
			if( Input.GetMouseButtonDown( 0 ) && !Input.GetKey( KeyCode.LeftShift ) && !Input.GetKey( KeyCode.RightShift ) ) {
				Ray ray = camera.ScreenPointToRay( Input.mousePosition );
				RaycastHit hit;

				if( Physics.Raycast( ray, out hit, camera.farClipPlane ) && hit.collider.attachedRigidbody && hit.collider.attachedRigidbody.gameObject.tag == "Movable" ) {
					Transform spawnedGizmo = Instantiate( gizmoPrefab, hit.point, Quaternion.identity ) as Transform;
					spawnedGizmo.SendMessage( "SetTarget", hit.collider.attachedRigidbody.transform );
				}
			}
		}
	}
}

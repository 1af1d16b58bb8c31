/*
 * Follows, each frame, the target that SetTarget was sent; without a live target it stays put.
 */
using UnityEngine;

public class Gizmo : MonoBehaviour
{
	public Transform target;

	void SetTarget( Transform newTarget )
	{
		target = newTarget;
	}

	void Update()
	{
		if( target ) transform.position = target.position;
	}
}

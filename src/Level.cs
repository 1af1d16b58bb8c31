/*
 * Plain data for one level prefab, with no behaviour of its own.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
	public Texture screenshot;
	public Bounds levelBounds;
	public bool isInPosition, isDestroying;
}

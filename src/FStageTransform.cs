/*
 * A plain value holding a position, a rotation and a scale.
 */
using UnityEngine;

public struct FStageTransform
{
	public Vector3 position;
	public Quaternion rotation;
	public Vector3 localScale;
}

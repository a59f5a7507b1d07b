/*
 * Draws a red arrow and a 2 by 1 by 4 box, lifted half a unit, in the scene view to show the
 * point's position and facing.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {
   
	protected virtual void OnDrawGizmos()
	{
		DebugExtension.DrawArrow(transform.position , transform.rotation * Vector3.forward , Color.red);
		Matrix4x4 cubeTransform = Matrix4x4.TRS(transform.position + new Vector3(0,0.5f,0), transform.rotation, Vector3.one);
		DebugExtension.DebugLocalCube(cubeTransform, new Vector3(2,1,4), Color.red);
	}
}

// Stand-in for the renderer and editor-drawing add-ons (MirrorReflectionCustom, CameraFilterPack_TV_VHS, DebugExtension): plain stand-ins that draw nothing.
using UnityEngine;

public class MirrorReflectionCustom : MonoBehaviour
{
}

public class CameraFilterPack_TV_VHS : MonoBehaviour
{
}

// Editor gizmos: nothing to draw here.
public static class DebugExtension
{
	public static void DrawArrow(Vector3 position, Vector3 direction, Color color)
	{
	}

	public static void DebugLocalCube(Matrix4x4 transform, Vector3 size, Color color)
	{
	}
}

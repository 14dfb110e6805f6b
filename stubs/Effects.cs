// Stand-ins for a camera effect package (CameraFilterPack_TV_VHS: nothing is rendered) and a gizmo
// drawing helper (DebugExtension: nothing is drawn).
using UnityEngine;

public class CameraFilterPack_TV_VHS : MonoBehaviour { }

public static class DebugExtension
{
    public static void DrawArrow(Vector3 position, Vector3 direction, Color color) { }
    public static void DebugLocalCube(Matrix4x4 space, Vector3 size, Color color) { }
}

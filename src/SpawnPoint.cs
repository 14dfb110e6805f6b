/*
 * Editor gizmo for a car spawn point. It draws a red arrow and a 2×1×14 box centered 7 units
 * behind and 1 unit above the point.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour {

    protected virtual void OnDrawGizmos() {
        DebugExtension.DrawArrow(transform.position - transform.forward * 7f + transform.up, transform.rotation * Vector3.forward,Color.red);
        Matrix4x4 cubeTransform = Matrix4x4.TRS(transform.position - transform.forward * 7f + transform.up, transform.rotation, Vector3.one);
        DebugExtension.DebugLocalCube(cubeTransform, new Vector3(2f, 1f, 14f),Color.red);
    }
    
}

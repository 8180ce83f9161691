/*
 * Lazily builds one shared drawer on first use of Instance. It reuses an object found by name or
 * creates one that survives scene loads, and attaches a single DrawGizmoBehaviour to it. Cube
 * draws are then handed to that behaviour as queued Gizmos callbacks.
 */
using UnityEngine;

public sealed class GizmoDrawer {
	
	private DrawGizmoBehaviour behaviour;

	private static GizmoDrawer instance;

	public GizmoDrawer() {
	}

	public static GizmoDrawer Instance {
		get {
			if (instance == null) {
				GizmoDrawer.Init();
			}
			return GizmoDrawer.instance;
		}
	}

	private static void Init () {
		GizmoDrawer.instance = new GizmoDrawer();

		GameObject go = GameObject.Find ("GizmoDrawerGO");
		if(go == null){
			go = new GameObject ("GizmoDrawerGO");
			GameObject.DontDestroyOnLoad (go);
		}
		
		if ((GizmoDrawer.instance.behaviour = go.GetComponent<DrawGizmoBehaviour> ()) == null) {
			GizmoDrawer.instance.behaviour = go.AddComponent<DrawGizmoBehaviour>();
		}
	}

	public void DrawCube(Vector3 from, Vector3 to) {
		// The two vectors reach Gizmos.DrawCube as its center and size.
		this.behaviour.Enqueue (() => Gizmos.DrawCube(from, to));
	}

	public void DrawCubeInstant(Vector3 from, Vector3 to, Color color) {
		this.behaviour.EnqueueInstant (() => {
			Gizmos.color = color;
			Gizmos.DrawCube(from, to);
		});
	}

}

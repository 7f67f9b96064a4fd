/*
 * Sets the render queue on the shared material of this object's renderers and its children's
 * renderers every frame, edit mode included.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RenderQueue : MonoBehaviour {

	public int renderQueue = 3000;

	public bool runOnlyOnce = true;

	void Update () {
		Renderer[] renderers = GetComponentsInChildren<Renderer>();

		foreach (Renderer renderer in renderers) {
			if(renderer != null && renderer.sharedMaterial != null)
			{
				// The material is shared, so other objects using it change too.
				renderer.sharedMaterial.renderQueue = renderQueue;
			}

		}

		if (runOnlyOnce && Application.isPlaying) {
			this.enabled = false;
		}
	}

}

/*
 * Attaches the effect at its parent's origin and sets the Particle child's texture through the
 * root resource component, using index 0.
 */
using UnityEngine;

public class DefeatEffect : MonoBehaviour {
	
	public void Setup(Transform parent) {
		transform.parent = parent;
		transform.localPosition = Vector3.zero;
		resource scrRs = transform.root.GetComponent<resource>();
		GameObject p = transform.FindChild("Particle").gameObject;
		scrRs.SetParticleTexture(p, 0);
	}
}

/*
 * Collects child particle emitters and trails once in Awake, then Vis switches emission and new
 * trail sections on or off together.
 */
using UnityEngine;
using Object = System.Object;

[System.Serializable]
public class TrailVis : MonoBehaviour {
	
	public ParticleEmitter[] parts;
	public TronTrail[] trails;
	
	public void Awake() {
		parts = GetComponentsInChildren<ParticleEmitter>();
		trails = GetComponentsInChildren<TronTrail>();
	}
	
	public void Vis(bool state) {
		foreach (ParticleEmitter particle in parts)
			particle.emit = state;
			
		foreach (TronTrail trail in trails)
			trail.generateNewSection = state;
	}
	
}

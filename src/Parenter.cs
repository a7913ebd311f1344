using UnityEngine;

[System.Serializable]public class Parenter : MonoBehaviour {
private Rigidbody body;

public void Start () {
	body = rigidbody;
}

public void OnCollisionStay(Collision col) {
	// This runs every physics step of contact, so the added velocity accumulates.
	if(col.rigidbody)
	col.rigidbody.velocity+=body.velocity;
}
}

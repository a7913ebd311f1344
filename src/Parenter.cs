using UnityEngine;

[System.Serializable]public class Parenter : MonoBehaviour {
private Rigidbody body;

public void Start () {
	body = rigidbody;
}

public void OnCollisionEnter(Collision col) {
	// The platform's velocity is added once, when a body lands on it.
	if(col.rigidbody)
	col.rigidbody.velocity+=body.velocity;
}
}

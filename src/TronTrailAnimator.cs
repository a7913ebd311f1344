using UnityEngine;

[System.Serializable]
public class TronTrailAnimator : MonoBehaviour {
	
	public float scrollSpeed;
	private float scrollTimer;
	public TexArray texAnim;
	
	private Material mat;
	
	public TronTrailAnimator () {
		scrollSpeed = 30;
	}
	
	public void Awake () {
		mat = renderer.material;
	}
	
	public void Update () {

		//Adjust the scroll timer if it gets too high. I.e. prevent us from trying to access array elements that don't exist.
		if ((Time.time * scrollSpeed) - scrollTimer > TexArrayLoader.TexArr(texAnim).Length - 1)
			scrollTimer = (Time.time * scrollSpeed);

		// The frame index counts up at scrollSpeed per second from the last reset. For example,
		// speed 30 with 21 frames wraps about every 0.67 s.
		float texState = Mathf.Round((Time.time * scrollSpeed) - scrollTimer);
		mat.mainTexture = TexArrayLoader.TexArr(texAnim)[(int)texState];	
		
	}

}

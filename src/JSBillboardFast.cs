/*
 * On clients only (the object is disabled on a dedicated server), places one clone of
 * billBoardOriginal at each vertex of sourceObject. Each clone gets a random scale within
 * [minSize, maxSize] and turns to face the camera. Start waits 0.1 s before reading
 * GameSetup.currentPlayerCam. LateUpdate re-reads that camera every frame and re-rotates all
 * clones only when its forward vector has changed. Until Start finishes, totalBoards is 0 and no
 * clone is touched.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class JSBillboardFast : MonoBehaviour {
	
	
	public Transform billBoardOriginal;
	public Mesh sourceObject;
	public Transform cameraObject;
	public GameSetup cameraTracker;
	
	
	public float minSize;
	public float maxSize;
	private Vector3 forward;
	private Vector3 previousForward;
	private Vector3[] boardPosition;
	private Transform[] billBoard;
	private Transform[] billBoardClone;
	private int totalBoards = 0;
	
	public IEnumerator Start () {
		if (GameSetup.isDedicated) {
				gameObject.active = false;
			}
		else {
			// This clamp keeps Random.Range from receiving a minimum above its maximum.
			if (minSize > maxSize) minSize = maxSize;
			yield return new WaitForSeconds(.1f);
			cameraObject = GameSetup.currentPlayerCam;
			boardPosition = sourceObject.vertices;
			totalBoards = boardPosition.Length;
			forward = -(cameraObject.forward);
			previousForward = forward;
			
			billBoardClone = new Transform[totalBoards];
			for (int x = 0; x < totalBoards; x++) {
				billBoardClone[x] = (Transform) Instantiate(billBoardOriginal);
				// Translate defaults to the clone's own space, so the vertex is applied as a local
				// offset.
				billBoardClone[x].Translate(boardPosition[x]);
				// The clone's local Z axis follows the camera's up and its local Y axis points
				// back toward the camera.
				billBoardClone[x].rotation = Quaternion.LookRotation(cameraObject.up, forward);
				float centerScale = Random.Range(minSize, maxSize);
				billBoardClone[x].localScale = Vector3.one * centerScale;
			}
			for (int x = 0; x < totalBoards; x++) {
				billBoardClone[x].parent = billBoardOriginal.transform;
			}
			yield return null;
		}
	}
	
	public void LateUpdate () { 
		cameraObject = GameSetup.currentPlayerCam;
		forward = (-cameraObject.forward);
		// Unity's vector != is approximate, so very small camera turns skip the rotation pass.
		if (previousForward != forward) {
			for (int x = 0; x < totalBoards; x++) {
				billBoardClone[x].rotation = Quaternion.LookRotation(cameraObject.up, forward);
			}
			previousForward = forward;
		}
	}
}

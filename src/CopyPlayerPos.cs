using UnityEngine;

/// <summary>
/// Snaps chosen axes to the player camera after all Update movement has run.
/// </summary>
public class CopyPlayerPos : MonoBehaviour {

	private Transform trans;

	public bool copyX = false;
	public bool copyY = false;
	public bool copyZ = false;

	public Vector3 offset = Vector3.zero;

	public void Start () {

		trans = transform;
	
	}
	
	
	public void LateUpdate () {
	
		// A dedicated server has no player camera.
		if(!GameSetup.currentPlayerCam) return;
		if(copyX){
			Vector3 posX = trans.position;
			posX.x = GameSetup.currentPlayerCam.position.x;
			trans.position = posX;
		}
		if(copyY){
			Vector3 posY = trans.position;
			posY.y = GameSetup.currentPlayerCam.position.y; 
			trans.position = posY;
		}
		if(copyZ){
			Vector3 posZ = trans.position;
			posZ.z = GameSetup.currentPlayerCam.position.z;
			trans.position = posZ;
		}
		
	
		// The offset applies to the copied axes only, which are overwritten every frame.
		trans.position += Vector3.Scale(offset, new Vector3(copyX ? 1 : 0, copyY ? 1 : 0, copyZ ? 1 : 0));
	}
}

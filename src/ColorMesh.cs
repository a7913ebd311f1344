/*
 * Sets a color property on a renderer's material at Start; ResetColor applies a new color by
 * calling Start again.
 */
using UnityEngine;

public class ColorMesh : MonoBehaviour{

	public Renderer mesh;
	public Color newColor;
	public string matProperty = "_Color";



	Material mat;

	public void Start(){
		mat = mesh.material;
		mat.SetColor(matProperty, newColor);	
	}

	public void SetColorQuat(Quaternion newCol){
		newColor = X3d.QuatToColor(newCol);
	}
	
	public void ResetColor(Color newCol){
		newColor = newCol;
		Start();
	}

}

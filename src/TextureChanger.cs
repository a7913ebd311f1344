/*
 * On start, gives the renderer's material one texture picked at random from textures.
 */
using UnityEngine;

[System.Serializable]
public class TextureChanger : MonoBehaviour {

	public Texture[] textures;
	
	public void Start () {
		int index = UnityEngine.Random.Range(0, textures.Length);
		renderer.material.mainTexture = textures[index];
	}

}

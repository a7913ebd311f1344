/*
 * After a random delay of 0.2 to 0.4 s, copies sendingColors[0] and [1] to rend's color and _Tint,
 * retrying every 0.3 s while the array is empty.
 */
using Boo.Lang.Runtime;
[System.Serializable]
public class ColorLFOBoard : UnityEngine.MonoBehaviour 
{
	public UnityEngine.Renderer[] renderers;
	public UnityEngine.Renderer rend;
	public CustomColor colorScript;
	
	public void Start() 
	{	
		Invoke("SetBoardColor", UnityEngine.Random.Range(0.2f, 0.4f));
	}
	
	public void SetBoardColor() 
	{	
		if(colorScript.sendingColors.Length > 0)
		{
			try { 
			rend.material.color = colorScript.sendingColors[0];

			// With only one color this index throws, and the exception is caught, so the main
			// color stays set.
			rend.material.SetColor("_Tint", colorScript.sendingColors[1]);
			}
			catch (System.Exception) { }
		}
		else
			Invoke("SetBoardColor", 0.3f);
	}
	
	public void Main() 
	{
	}
}

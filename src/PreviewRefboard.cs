/*
 * Component whose Update is empty, so it adds no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class PreviewRefboard:MonoBehaviour
{
	public void Update()
	{
	}

}

/*
 * Serializable record holding a position, its creation time and a line-break flag.
 */
using UnityEngine;

[System.Serializable]
public class Point {
	public float timeCreated = 0;
	public Vector3 position;
	public bool lineBreak = false;
}

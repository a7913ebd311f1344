/*
 * Moves its object along its own forward axis at Speed units per second.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraFlyScript : MonoBehaviour
{
    public int Speed = 2;

    public void Update()
    {
        this.transform.Translate(Vector3.forward * Time.deltaTime * this.Speed);
    }
}

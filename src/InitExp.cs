using System;
using UnityEngine;

[Serializable]
public class InitExp : MonoBehaviour
{
    public Transform expPrefab;

    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Spawns 7 units from the camera along the click ray.
            UnityEngine.Object.Instantiate(this.expPrefab, ray.origin + ray.direction * 7f, Quaternion.identity);
        }
    }
}

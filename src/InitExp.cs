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
            // Spawns 7 units from the world origin along the click ray's direction, not from the
            // camera position.
            UnityEngine.Object.Instantiate(this.expPrefab, ray.direction * 7f, Quaternion.identity);
        }
    }
}

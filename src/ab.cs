/*
 * Spawns flockSize boid prefabs as children, at random local offsets within this object's collider
 * bounds, and hands each boid's BoidFlocking component this object as controller. Every frame it
 * averages the boids' local positions and rigidbody velocities into flockCenter and flockVelocity.
 * chasee is a random "Player"-tagged transform, chosen again on player connect or disconnect or
 * whenever it is lost.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[Serializable]
public class ab : MonoBehaviour
{
    public float minVelocity = 5f;
    public float maxVelocity = 20f;
    public float randomness = 1f;
    public int flockSize = 20;
    public GameObject prefab;
    public Transform chasee;
    public Vector3 flockCenter;
    public Vector3 flockVelocity;
    private object boids;

    public void Start()
    { 
        // Create boids
        this.boids = new Array(flockSize);
        for (int i = 0; i < flockSize; i = checked(i + 1))
        {
            // Subtracting extents centres the offsets on zero. A bounds size of (10,4,10) gives
            // offsets within ±5, ±2 and ±5.
            Vector3 position = new Vector3(UnityEngine.Random.value * this.collider.bounds.size.x, UnityEngine.Random.value * this.collider.bounds.size.y, UnityEngine.Random.value * this.collider.bounds.size.z) - this.collider.bounds.extents;
            GameObject boid = (GameObject) UnityEngine.Object.Instantiate(this.prefab, this.transform.position, this.transform.rotation);
            boid.transform.parent = this.transform;
            boid.transform.localPosition = position;
            // Each boid is scaled to between 0.1 and 0.9 of its prefab scale.
            boid.transform.localScale = UnityEngine.Random.Range(0.1f, 0.9f) * boid.transform.localScale;
            UnityRuntimeServices.Invoke(boid.GetComponent("BoidFlocking"), "setController", new object[] { this.gameObject }, typeof(MonoBehaviour));
            ((Array) this.boids)[i] = boid;
        }
         
        SetChasee();
    }

    public void Update()
    {
        // Find flock center and velocity
        Vector3 positionSum = Vector3.zero;

        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.boids);
        while (enumerator.MoveNext())
        {
            GameObject boid = (GameObject) RuntimeServices.Coerce(enumerator.Current, typeof(GameObject));
            positionSum += boid.transform.localPosition;
            UnityRuntimeServices.Update(enumerator, boid);
        }
        // Dividing by flockSize matches the boid count, since Start fills exactly that many slots.
        this.flockCenter = positionSum / this.flockSize;

        Vector3 velocitySum = Vector3.zero;

        IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(this.boids);
        while (enumerator2.MoveNext())
        {
            GameObject boid = (GameObject) RuntimeServices.Coerce(enumerator2.Current, typeof(GameObject));
            velocitySum += boid.rigidbody.velocity;
            UnityRuntimeServices.Update(enumerator2, boid);
        }
        this.flockVelocity = velocitySum / this.flockSize;
        // Checked every frame, so a destroyed chasee is replaced as soon as another player exists.
        if (this.chasee == null)
        {
            SetChasee();
        }
    }

    public void OnPlayerConnected(NetworkPlayer player)
    {
        SetChasee();
    }

    public void OnPlayerDisconnected(NetworkPlayer player)
    {
        SetChasee();
    }

    public void SetChasee()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        // Other players only (ours is "MyPlayer"): alone, the flock has no chasee.
        if (players.Length == 0) return;
        // After choosing, setController is invoked again on every boid with this object.
        this.chasee = players[UnityEngine.Random.Range(0, players.Length)].transform;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.boids);
        while (enumerator.MoveNext())
        {
            object boid = enumerator.Current;
            UnityRuntimeServices.Invoke(RuntimeServices.Invoke(boid, "GetComponent", new object[] { "BoidFlocking" }), "setController", new object[] { this.gameObject }, typeof(MonoBehaviour));
            UnityRuntimeServices.Update(enumerator, boid);
        }
    }
}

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
        ab _this = this;
        // Create boids
        this.boids = new Array(flockSize);
        for (int i = 0; i < flockSize; i = checked(i + 1))
        {
            Vector3 position = new Vector3(UnityEngine.Random.value * this.collider.bounds.size.x, UnityEngine.Random.value * this.collider.bounds.size.y, UnityEngine.Random.value * this.collider.bounds.size.z) - this.collider.bounds.extents;
            GameObject boid = (GameObject) UnityEngine.Object.Instantiate(this.prefab, this.transform.position, this.transform.rotation);
            boid.transform.parent = this.transform;
            boid.transform.localPosition = position;
            boid.transform.localScale = UnityEngine.Random.Range(0.1f, 0.9f) * boid.transform.localScale;
            UnityRuntimeServices.Invoke(boid.GetComponent("BoidFlocking"), "setController", new object[] { this.gameObject }, typeof(MonoBehaviour));
            ((Array) this.boids)[i] = boid;
        }
         
        _this.SetChasee();
    }

    public void Update()
    {
        ab _this = this;

        // Find flock center and velocity
        Vector3 vector = Vector3.zero;

        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.boids);
        while (enumerator.MoveNext())
        {
            GameObject current;
            current = (GameObject) RuntimeServices.Coerce(enumerator.Current, typeof(GameObject));
            vector += current.transform.localPosition;
            UnityRuntimeServices.Update(enumerator, current);
        }
        this.flockCenter = vector / ((float) this.flockSize);

        Vector3 vector2 = Vector3.zero;

        IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(this.boids);
        while (enumerator2.MoveNext())
        {
            GameObject current2;
            current2 = (GameObject) RuntimeServices.Coerce(enumerator2.Current, typeof(GameObject));
            vector2 += current2.rigidbody.velocity;
            UnityRuntimeServices.Update(enumerator2, current2);
        }
        this.flockVelocity = vector2 / ((float) this.flockSize);
        if (this.chasee == null)
        {
            _this.SetChasee();
        }
    }

    public void OnPlayerConnected(NetworkPlayer player)
    {
        ab _this = this;
        _this.SetChasee();
    }

    public void OnPlayerDisconnected(NetworkPlayer player)
    {
        ab _this = this;
        _this.SetChasee();
    }

    public void SetChasee()
    {
        GameObject[] objArray = GameObject.FindGameObjectsWithTag("Player");
        // Other players only (ours is "MyPlayer"): alone, the flock has no chasee.
        if (objArray.Length == 0) return;
        Transform transform = objArray[UnityEngine.Random.Range(0, objArray.Length)].transform;
        this.chasee = transform;
        IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.boids);
        while (enumerator.MoveNext())
        {
            object current;
            current = enumerator.Current;
            UnityRuntimeServices.Invoke(RuntimeServices.Invoke(current, "GetComponent", new object[] { "BoidFlocking" }), "setController", new object[] { this.gameObject }, typeof(MonoBehaviour));
            UnityRuntimeServices.Update(enumerator, current);
        }
    }
}

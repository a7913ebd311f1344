/*
 * Builds a particle explosion from invisible physics "turtles". Awake spawns turtleCount of them,
 * each a bare Rigidbody that gets a TurtleManager one frame later. Turtles call Burst every frame
 * to emit particles at their position. When a turtle expires, it spawns a further generation
 * through SpawnTurtle, up to maxRecursions deep. CheckParticles destroys this object once its
 * emitter has no particles left.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ExplosionManager : MonoBehaviour
{
    public int turtleCount = 5;

    public float turtleCountMulti = 0.5f;

    public int maxRecursions = 3;

    public float turtleLife = 2f;

    public float turtleLifeRndPct = 0.25f;

    public float turtleLifeMulti = 1f;

    public float turtleForce = 10f;

    public Vector3 turtleDirection = Vector3.up;

    public float tutleDirectionRndAngle = 90f;

    public float turtleDirRndMulti = 0.5f;

    public Vector3 turtleGravity = new Vector3(0f, -1f, 0f);

    public float pSizeMin = 0.3f;

    public float pSizeMax = 0.8f;

    private int turtleIndex;

    private float pLife;

    public void Awake()
    {
        this.pLife = this.particleEmitter.minEnergy;
        for (int i = 0; i < this.turtleCount; i = checked(i + 1))
        {
            // Each root turtle is told to spawn (int)(turtleCount * turtleCountMulti) children: 5
            // * 0.5 = 2.5, truncated to 2. It lives turtleLife ± turtleLifeRndPct, which is 1.75
            // to 2.25 s with the defaults.
            SpawnTurtle(this.transform.position, this.turtleDirection, this.tutleDirectionRndAngle, checked((int)(this.turtleCount * this.turtleCountMulti)), this.turtleForce, 1, this.turtleLife + UnityEngine.Random.Range(this.turtleLifeRndPct * -1f, this.turtleLifeRndPct));
        }
        this.StartCoroutine_Auto(CheckParticles());
    }

    public void Update()
    {
    }

    public void Burst(Vector3 _pos, int _pCount, float _lifeFactor)
    {
        for (int i = 0; i < _pCount; i = checked(i + 1))
        {
            // Speed and size scale with _lifeFactor. At 1, a particle moves at 0.2 and is
            // 0.36–0.96 in size; at 0, it is still and 0.06–0.16 in size.
            Vector3 vector = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)).normalized * _lifeFactor * 0.2f;
            float size = UnityEngine.Random.Range(this.pSizeMin, this.pSizeMax) * (_lifeFactor + 0.2f);
            this.particleEmitter.Emit(_pos, vector, size, this.pLife, Color.white);
        }
    }

    public IEnumerator CheckParticles()
    {
        // The one-second wait gives turtles time to emit before an empty emitter is taken as
        // finished.
        yield return new WaitForSeconds(1f);
        while (this.particleEmitter.particleCount > 0)
        {
            yield return null;
        }
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public void SpawnTurtle(Vector3 _pos, Vector3 _dir, float _dirRnd, int _childCount, float _force, int _depth, float _life)
    {
        // turtleIndex serves only to give each turtle a distinct name.
        GameObject turtle = new GameObject(RuntimeServices.op_Addition("turtle", (object)this.turtleIndex));
        turtle.transform.position = _pos;
        turtle.AddComponent(typeof(Rigidbody));
        turtle.rigidbody.drag = 0.5f;
        turtle.rigidbody.useGravity = false;
        this.StartCoroutine_Auto(InitTurtle(turtle, _dir, _dirRnd, _childCount, _force, _depth, _life));
        this.turtleIndex = checked(this.turtleIndex + 1);
    }

    public IEnumerator InitTurtle(GameObject _turtle, Vector3 _dir, float _dirRnd, int _childCount, float _force, int _depth, float _life)
    {
        yield return null;
        TurtleManager turtleManager = (TurtleManager)_turtle.AddComponent("TurtleManager");
        turtleManager.Init((ExplosionManager)this.transform.GetComponent("ExplosionManager"), _childCount, _life, _dir, _dirRnd, _force, _depth);
    }
}

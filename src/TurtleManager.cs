/*
 * Moves one explosion turtle. Init launches its rigidbody within a random cone, and FixedUpdate
 * applies the manager's gravity. Update counts its life down while emitting two particles a frame
 * through Burst. When life runs out, KillMe spawns the next generation and then destroys the
 * turtle.
 */
using System;
using UnityEngine;

[Serializable]
public class TurtleManager : MonoBehaviour
{
    private Vector3 startPos;

    private ExplosionManager expMgr;

    private float life;

    private float lifeMax;

    private bool init;

    private int cCount;

    private float force;

    private float dirRnd;

    private int depth;

    public TurtleManager()
    {
        this.init = false;
    }

    public void Init(ExplosionManager _expMgr, int _childCount, float _life, Vector3 _dir, float _dirRnd, float _force, int _depth)
    {
        // A count of 1 becomes 0, so a turtle spawns either no children or at least two.
        this.cCount = ((_childCount > 1) ? _childCount : 0);
        this.expMgr = _expMgr;
        this.life = (this.lifeMax = _life);
        this.force = _force;
        this.dirRnd = _dirRnd;
        this.startPos = this.transform.position;
        this.depth = _depth;
        this.transform.forward = _dir;
        // A random roll, then a tilt of up to _dirRnd degrees, scatters the launch within a cone
        // around _dir.
        this.transform.Rotate(0f, 0f, UnityEngine.Random.value * 360f);
        this.transform.Rotate(UnityEngine.Random.value * _dirRnd, 0f, 0f);
        this.rigidbody.AddRelativeForce(0f, 0f, _force, ForceMode.Impulse);
        this.init = true;
    }

    public void FixedUpdate()
    {
        this.rigidbody.AddForce(this.expMgr.turtleGravity);
    }

    public void Update()
    {
        if (!this.init)
        {
            return;
        }
        this.life -= Time.deltaTime;
        if (!(this.life > 0f))
        {
            KillMe();
        }
        // Turtles with children emit at full strength, while leaf turtles fade as life falls: 1 s
        // left of 2 gives 0.5.
        float region = (this.cCount <= 0) ? (this.life / this.lifeMax) : 1f;
        this.expMgr.Burst(this.transform.position, 2, Mathf.Clamp01(region));
    }

    public void KillMe()
    {
        // With roots at depth 1 and maxRecursions 3, depths 1 and 2 spawn children and depth 3
        // does not. A child count of 2 * 0.5 = 1 becomes 0 in Init.
        if (this.depth < this.expMgr.maxRecursions)
        {
            for (int i = 0; i < this.cCount; i = checked(i + 1))
            {
                float turtleLife = (this.expMgr.turtleLife + UnityEngine.Random.Range(this.expMgr.turtleLifeRndPct * -1f, this.expMgr.turtleLifeRndPct)) * this.expMgr.turtleLifeMulti;
                // Children start along this turtle's velocity with an impulse equal to its
                // momentum, in a cone narrowed by turtleDirRndMulti (90 to 45 degrees by default).
                this.expMgr.SpawnTurtle(this.transform.position, this.rigidbody.velocity.normalized, this.expMgr.turtleDirRndMulti * this.dirRnd, checked((int)(this.cCount * this.expMgr.turtleCountMulti)), this.rigidbody.velocity.magnitude * this.rigidbody.mass, checked(this.depth + 1), turtleLife);
            }
        }
        UnityEngine.Object.Destroy(this.gameObject);
    }
}

/*
 * A melee weapon that spends a clip-like energy value while it tracks a target, and damages every
 * collider in a sphere ahead of the owner. Fire(Transform) stores the target, turns the owner
 * toward it and drains clip each frame. Fire() then attacks, or sends "StopMelee" once clip is at
 * or below minClip. Cooldown refills clip through Reload. ExtendedUpdate attaches wModel to the
 * model's hand once the model exists.
 */
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WeaponMelee : Weapons
{
    public float meleeDistance = 3.0f;
    public Transform wModel;
    //it's their model, but has a script attached;

    private float attackCool;
    private Transform rightHand;

    private Transform attackTarget;

    public override void Fire()
    {
        // An exhausted clip ends the melee instead of attacking.
        if (clip <= minClip)
            lfoTransform.gameObject.SendMessage("StopMelee");
        else if (!attackTarget)
            this.Attack();
        else
        {
            // With a target, one strike empties the clip and restarts the cooldown. Without a
            // target, strikes repeat at 10 clip each while clip lasts.
            this.Attack();
            clip = minClip;
            startCool = Time.time;
        }
    }

    public void Attack()
    {
        // The strike centre is 15 units along this transform's forward axis and 5 along its up
        // axis.
        Vector3 attackPoint = transform.position + transform.forward * 15 + transform.up * 5;

        Debug.DrawLine(attackPoint, attackPoint + Vector3.forward * meleeDistance);
        // Vector3.one/1.7 has length about 1.02 (√3/1.7), so the diagonal debug lines come out
        // roughly meleeDistance long, like the axis lines.
        Debug.DrawLine(attackPoint, attackPoint + Vector3.one / 1.7f * meleeDistance);
        Debug.DrawLine(attackPoint, attackPoint + -Vector3.one / 1.7f * meleeDistance);
        Debug.DrawLine(attackPoint, attackPoint + -Vector3.forward * meleeDistance);
        Debug.DrawLine(attackPoint, attackPoint + Vector3.up * meleeDistance);
        Debug.DrawLine(attackPoint, attackPoint + Vector3.right * meleeDistance);
        Debug.DrawLine(attackPoint, attackPoint + -Vector3.right * meleeDistance);
        Debug.DrawLine(attackPoint, attackPoint + -Vector3.up * meleeDistance);

        Collider[] hitColliders = Physics.OverlapSphere(attackPoint, meleeDistance);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            if (hitColliders[i])
            {
                Damage dmg = new Damage(damage, PlayerInfos.playerIdentity, PlayerInfos.playerTeam);
                // SendMessageUpwards lets a handler on the collider or any parent take the damage.
                // DontRequireReceiver skips scenery without an ApplyDamage handler.
                hitColliders[i].SendMessageUpwards("ApplyDamage", dmg, SendMessageOptions.DontRequireReceiver);
                Debug.DrawLine(hitColliders[i].transform.position, attackPoint, Color.red);
            }
        }
        // attackTarget is null here on untargeted strikes.
        lfoTransform.gameObject.SendMessage("MeleeAttack", attackTarget);
        clip = clip - 10;
    }

    public override void Fire(Transform target)
    {
        // The target is stored before the clip check, so a following Fire() sees the latest target
        // even when the clip is empty.
        attackTarget = target;
        if (clip <= minClip) return;

        lfoTransform.gameObject.SendMessage("MeleeReady");

        if (target)
        {
            Vector3 intercept;
            // A target with a rigidbody is led by a first-order intercept. Otherwise the owner
            // aims at the target's root position.
            if (target.root.rigidbody)
                intercept = InterceptCalc.FirstOrderIntercept(lfoTransform.position, lfoTransform.rigidbody.velocity, PlayerInfos.myVeloc, target.position, target.root.rigidbody.velocity);
            else
                intercept = target.root.position;

            Vector3 targetDir = intercept - transform.position;
            Quaternion targetRotation = Quaternion.LookRotation(targetDir);
            // Lerping by deltaTime*10 closes about 17% of the turn per frame at 60 fps.
            lfoTransform.rotation = Quaternion.Lerp(lfoTransform.rotation, targetRotation, Time.deltaTime * 10);
        }

        //each fire action will drain it a little
        clip = clip - Time.deltaTime * 7;
        startCool = Time.time;
        // Draining to empty pushes the cooldown start 3×coolTime into the future.
        if (clip <= minClip)
            startCool = Time.time + coolTime * 3;
    }

    public override void Cooldown()
    {
        this.Reload();
    }

    public override void Reload()
    {
        // Refills at 10 per second. The last step can pass maxClip slightly.
        if (clip >= maxClip) return;
        //don't do anything else
        clip = clip + Time.deltaTime * 10;
    }

    public override void ExtendedUpdate()
    {
        // The hand is searched for only once. After it is found, this branch does nothing.
        if (rightHand)
        {
        }
        else if (modelTransform)
        {
            rightHand = deepSearch.Find(modelTransform, "R_Hand");
            wModel.parent = rightHand;
            // Resetting the local transform places wModel exactly at the hand bone.
            X3d.ResetLocalTransform(wModel);
        }
    }

    public override void Main()
    {
    }
}

/*
 * Special attack whose clip mirrors PlayerInfos.specialCharge. Fire takes input away, spends the
 * charge and starts swelling. ExtendedUpdate then levels the craft and drives it down until it
 * touches a Terrain-tagged collider, or until a 3 s fallback fires. FireSwell spawns the
 * projectile and switches to rising. FinishFiring, 5 s later, restores input and resets the flags.
 */
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class WeaponSeventhSwell : Weapons
{
    public bool isSwelling = false;
    public bool isRising = false;
    private bool lookForGround = true;

    [ContextMenu("Test Swell")]
    public void TestFire()
    {
        // Editor shortcut: filling the clip lets the charge check pass.
        this.clip = this.maxClip;
        this.Fire(null);
    }

    public override void Fire(Transform target)
    {
        if (this.clip < this.maxClip)
            return;

        // Refused while GameSetup reports a swell in progress.
        if (GameSetup.isSwelling) return;

        PlayerInfos.DisableInput();

        foreach (Renderer t in renderers) t.enabled = true;

        this.clip = minClip;

        // The charge is debited by maxClip. ExtendedUpdate copies specialCharge back into clip on
        // the next update.
        PlayerInfos.specialCharge -= maxClip;
        lfoTransform.gameObject.SendMessage("SeventhSwell", true);
        isSwelling = true;
        GameSetup.SendSwell(true);
    }

    public void FinishFiring()
    {
        PlayerInfos.EnableInput();
        GameSetup.SendSwell(false);
        this.lfoTransform.gameObject.SendMessage("SeventhSwell", false);
        isRising = false;
        foreach (Renderer t in renderers) t.enabled = false;
        // Re-arms the 3 s fallback for the next swell.
        lookForGround = true;
    }

    public override void ExtendedUpdate()
    {
        // Any clip change made elsewhere is overwritten here every update.
        this.clip = PlayerInfos.specialCharge;

        if (this.isRising) this.Raise();

        if (!this.isSwelling) return;

        // z and then x are eased toward level separately, rereading eulerAngles between the two
        // writes.
        Vector3 angles = this.lfoTransform.eulerAngles;
        angles.z = Mathf.LerpAngle(lfoTransform.eulerAngles.z,
                                   0.0f, Time.deltaTime);
        this.lfoTransform.eulerAngles = angles;
        angles = this.lfoTransform.eulerAngles;
        angles.x = Mathf.LerpAngle(lfoTransform.eulerAngles.x,
                                   0.0f, Time.deltaTime);
        this.lfoTransform.eulerAngles = angles;

        if (!GameSetup.noground)
        {
            // The fallback is scheduled once per swell.
            if (lookForGround)
            {
                lookForGround = false;
                Invoke("FireSwell", 3);
            }

            // Fast downward velocity slams the craft down. A radius-5 overlap detects contact with
            // the ground.
            lfoTransform.rigidbody.velocity = Vector3.up * -1000;
            Collider[] hitColliders = null;
            hitColliders = Physics.OverlapSphere(lfoTransform.position, 5);
            for (int i = 0; i < hitColliders.Length; i++)
            {
                // One swell however many terrain colliders are touched.
                if (hitColliders[i].gameObject.tag == "Terrain")
                {
                    FireSwell();
                    break;
                }
            }
        }
        else
        {
            // Without ground, only the timer triggers the swell.
            if (lookForGround)
            {
                lookForGround = false;
                Invoke("FireSwell", 3);
            }
        }
    }

    public void FireSwell()
    {
        // Cancels the 3 s fallback so the swell fires only once.
        CancelInvoke();
        // Scheduled after CancelInvoke, so it is not cancelled. Rising lasts these 5 s.
        Invoke("FinishFiring", 5);
        Network.Instantiate(projectile, lfoTransform.position, Quaternion.identity, NetX.projGroup);

        // Clearing isSwelling stops the descent. isRising makes ExtendedUpdate call Raise.
        isSwelling = false;
        isRising = true;
    }

    public void Raise()
    {
        // Climbs at 10 units per second while levelling, in the same way as the descent.
        lfoTransform.rigidbody.velocity = Vector3.up * 10;

        Vector3 angles = this.lfoTransform.eulerAngles;
        angles.z = Mathf.LerpAngle(lfoTransform.eulerAngles.z,
                                   0.0f, Time.deltaTime);
        this.lfoTransform.eulerAngles = angles;
        angles = this.lfoTransform.eulerAngles;
        angles.x = Mathf.LerpAngle(lfoTransform.eulerAngles.x,
                                   0.0f, Time.deltaTime);
        this.lfoTransform.eulerAngles = angles;
    }

    public override void Main()
    {
    }
}

/*
 * Drives a character's legacy Animation clips from movement input and keeps network copies in
 * step. Awake configures the clips once. Each LateUpdate, the owning instance turns PlayerInfos
 * input into a normalized lean vector. The vehicle mode then either crossfades walk or idle, or
 * poses the additive pitch and carve layers from a smoothed copy of that lean. The owner
 * broadcasts its mode and lean every 0.25–0.3 s through SendStates, and remote instances store
 * them in AnimationPlayerStates. While isJumping is set, LateUpdate leaves the clips to Jump.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AnimationPlayer : MonoBehaviour
{
    public Transform trans;

    public Animation anim;

    private NetworkView netView;

    private PlayerInfos input;

    public bool isMine = false;

    public bool canAnimate = false;

    public vehicle vehicleMode = vehicle.exited;

    public Vector3 lean;

    public Vector3 oldLean;

    public bool isJumping = false;

    public void Awake()
    {
        // trans must be assigned before Awake runs, because its Animation component is fetched
        // here and SetAnims uses it immediately.
        this.anim = this.trans.animation;
        this.netView = this.networkView;
        this.input = PlayerInfos.thisScript;
        this.SetAnims();
    }

    public void SetAnims()
    {
        this.anim.Stop();
        this.anim.animatePhysics = true;
        this.anim.wrapMode = WrapMode.Loop;
        this.anim["idle"].wrapMode = WrapMode.Loop;
        this.anim["walk"].wrapMode = WrapMode.Loop;
        this.anim["jump"].wrapMode = WrapMode.Once;
        this.anim["land"].wrapMode = WrapMode.Once;
        this.anim["faceplant"].wrapMode = WrapMode.Once;
        // faceplant and get_up sit on layer 5, above the default-layer locomotion clips.
        this.anim["faceplant"].layer = 5;
        this.anim["fall"].wrapMode = WrapMode.Once;
        this.anim["get_up"].wrapMode = WrapMode.Once;
        this.anim["get_up"].layer = 5;
        this.anim["on_board"].wrapMode = WrapMode.Once;
        // Pitch and carve clips are additive poses on layer 10 with speed 0, so they never advance
        // by themselves; Open scrubs their normalizedTime from the lean instead.
        this.anim["pitch_up"].layer = 10;
        this.anim["pitch_down"].layer = 10;
        this.anim["pitch_down"].blendMode = AnimationBlendMode.Additive;
        this.anim["pitch_up"].blendMode = AnimationBlendMode.Additive;
        this.anim["pitch_down"].wrapMode = WrapMode.ClampForever;
        this.anim["pitch_up"].wrapMode = WrapMode.ClampForever;
        this.anim["pitch_down"].speed = 0f;
        this.anim["pitch_up"].speed = 0f;
        this.anim["pitch_down"].enabled = true;
        this.anim["pitch_up"].enabled = true;
        this.anim["pitch_down"].weight = 1f;
        this.anim["pitch_up"].weight = 1f;
        this.anim["carve_left"].layer = 10;
        this.anim["carve_right"].layer = 10;
        this.anim["carve_left"].blendMode = AnimationBlendMode.Additive;
        this.anim["carve_right"].blendMode = AnimationBlendMode.Additive;
        this.anim["carve_left"].wrapMode = WrapMode.ClampForever;
        this.anim["carve_right"].wrapMode = WrapMode.ClampForever;
        this.anim["carve_left"].speed = 0f;
        this.anim["carve_right"].speed = 0f;
        this.anim["carve_left"].enabled = true;
        this.anim["carve_right"].enabled = true;
        this.anim["carve_left"].weight = 2f;
        this.anim["carve_right"].weight = 2f;
        this.anim.Play("idle");
        this.canAnimate = true;
        if (this.netView.isMine)
        {
            this.isMine = true;
            // Only the owning instance starts the send loop, and the random 0.25–0.3 s delay,
            // repeated by SendStates, sets how often state goes out.
            this.Invoke("SendStates", UnityEngine.Random.Range(0.25f, 0.3f));
        }
    }

    public void LateUpdate()
    {
        if (!this.canAnimate)
        {
            return;
        }
        if (this.isMine && !this.isJumping)
        {
            if (this.vehicleMode == vehicle.exited)
            {
                // On foot, lean x is steering and z is pitch. Normalizing makes any nonzero input
                // length 1, so steer 0.3 with pitch 0 gives (1,0,0).
                this.lean = new Vector3(PlayerInfos.steer, 0f, PlayerInfos.pitch).normalized;
            }
            else if (this.vehicleMode == vehicle.enclosed)
            {
                this.lean = new Vector3(PlayerInfos.yaw, PlayerInfos.pitch, PlayerInfos.roll).normalized;
            }
            else if (this.vehicleMode == vehicle.open)
            {
                this.lean = new Vector3(PlayerInfos.yaw, PlayerInfos.pitch, PlayerInfos.roll).normalized;
            }
        }
        if (!this.isJumping)
        {
            if (this.vehicleMode == vehicle.exited)
            {
                // Zeroing oldLean here means that, on foot, the smoothed lean restarts from zero
                // every frame and ends the frame at a quarter of lean.
                this.oldLean = Vector3.zero;
                this.Exited();
            }
            else if (this.vehicleMode == vehicle.enclosed)
            {
                this.Enclosed();
            }
            else if (this.vehicleMode == vehicle.open)
            {
                this.Open();
            }
        }
        // Eases oldLean a quarter of the way toward lean each frame: from 0 toward 1 it reads
        // 0.25, 0.4375, then 0.578, giving Open a smoothed pose.
        this.oldLean = Vector3.Lerp(this.oldLean, this.lean, 0.25f);
    }

    public void SendStates()
    {
        // In enclosed mode nothing is sent, but the loop keeps rescheduling itself, so sending
        // resumes once the mode changes.
        if (this.vehicleMode == vehicle.enclosed)
        {
            this.Invoke("SendStates", UnityEngine.Random.Range(0.25f, 0.3f));
        }
        else
        {
            this.netView.RPC("AnimationPlayerStates", RPCMode.Others,  new object[]{ (int)this.vehicleMode, this.lean });
            this.Invoke("SendStates", UnityEngine.Random.Range(0.25f, 0.3f));
        }
    }

    [RPC]
    public void AnimationPlayerStates(int state, Vector3 leans)
    {
        // Only remote copies accept the update, and only after SetAnims has run; the owner keeps
        // its locally computed lean.
        if (!this.networkView.isMine && this.canAnimate)
        {
            this.vehicleMode = (vehicle)state;
            this.lean = leans;
        }
    }

    public void Exited()
    {
        this.anim["pitch_up"].enabled = false;
        this.anim["pitch_down"].enabled = false;
        this.anim["carve_left"].enabled = false;
        this.anim["carve_right"].enabled = false;
        // Because lean is normalized, its squared length is 0 or about 1. Any input crossfades to
        // walk, and no input crossfades to idle.
        if (this.lean.sqrMagnitude > 0f && !this.anim.IsPlaying("walk"))
        {
            this.anim.CrossFade("walk", 0.5f);
        }
        else if (this.lean.sqrMagnitude < 0.2f && !this.anim.IsPlaying("idle"))
        {
            this.anim.CrossFade("idle", 0.5f);
        }
    }

    public void Enclosed()
    {
    }

    public void Open()
    {
        this.anim["pitch_up"].enabled = true;
        this.anim["pitch_down"].enabled = true;
        this.anim["carve_left"].enabled = true;
        this.anim["carve_right"].enabled = true;
        // Each pair of clips splits one axis by sign: an oldLean.y of 0.5 sets pitch_up to 0.5 and
        // pitch_down to -0.5, and a negative x drives carve_left.
        this.anim["pitch_up"].normalizedTime = this.oldLean.y;
        this.anim["pitch_down"].normalizedTime = this.oldLean.y * -1f;
        this.anim["carve_left"].normalizedTime = this.oldLean.x * -1f;
        this.anim["carve_right"].normalizedTime = this.oldLean.x;
        if (Mathf.Approximately(this.lean.sqrMagnitude, 0f) && !(this.isMine && PlayerInfos.sprintBool) && !this.anim.IsPlaying("fly_idle"))
        {
            this.anim.CrossFade("fly_idle", 0.5f);
        }
        // Sprinting plays fly_boost, and fly_idle only plays when not sprinting. Only the owner's
        // sprint is known here; remote copies are not sent theirs.
        if (this.isMine && PlayerInfos.sprintBool && !this.anim.IsPlaying("fly_boost"))
        {
            this.anim.CrossFade("fly_boost", 0.5f);
        }
    }

    [RPC]
    public void Jump(bool state)
    {
        // isJumping stops LateUpdate from changing clips, so jump, the queued fall and land play
        // out untouched.
        this.isJumping = state;
        if (state)
        {
            this.anim.Stop();
            this.anim.Play("jump");
            this.anim.PlayQueued("fall");
        }
        else
        {
            this.anim.Stop();
            this.anim.Play("land");
        }
        // Only the owner forwards the jump to others; remote copies run this as an RPC and do not
        // resend it.
        if (this.netView.isMine)
        {
            this.netView.RPC("Jump", RPCMode.Others , new object[]{ state });
        }
    }

    /// <summary>
    /// Ends a jump without the land clip, going straight back to idle.
    /// </summary>
    public void StopFall()
    {
        this.isJumping = false;
        this.anim.Stop();
        this.anim.Play("idle");
    }

    /// <summary>
    /// Keeps input off for about 4.6 s in total (0.1 + 1 + 3.5): a faceplant, then get_up with idle
    /// queued after it. It must be run with StartCoroutine.
    /// </summary>
    public IEnumerator Fall()
    {
        Debug.Log("hit the ground");
        PlayerInfos.DisableInput();
        this.anim.Stop();
        yield return new WaitForSeconds(0.1f);
        this.anim.CrossFade("faceplant", 0.1f);
        yield return new WaitForSeconds(1f);
        this.anim.CrossFade("get_up", 0.1f);
        this.anim.CrossFadeQueued("idle");
        yield return new WaitForSeconds(3.5f);
        PlayerInfos.EnableInput();
    }
}

/*
 * Poses a vehicle model's Animation clips from flight input and a fire target, and mirrors the
 * pose to other peers. SetVehicleModel must run first: it passes the model to SetAnims, which sets
 * up every clip and only then sets isSet and canAnimate, which Update and the state methods wait
 * on. Each frame Update maps the smoothed lean onto the carve and pitch clips and, while calcAims
 * is on, maps the angle to the target onto eight aim weights. The owner changes mode through
 * AnimationCarState and the switch coroutines and sends isCar, lean, handheld and calcAims to
 * others on each change and every 0.25 to 0.3 s. Remote copies apply that state in
 * AnimationLFOStates, and the melee clips travel as their own RPCs.
 */
using Boo.Lang.Runtime;
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[RequireComponent(typeof(NetworkLFOInfo))]
public class AnimationLFO : MonoBehaviour
{
    /// <summary>
    /// Weapon models that the mode switches show and hide through Display with slot 0 or 1.
    /// </summary>
    public LFOWeapons weapons;
    public NetworkLFOInfo netLFO;
    public Transform animModel;

    /// <summary>
    /// True for the 0.5 s that a switch coroutine waits between its switch clip and the flight
    /// clip.
    /// </summary>
    public bool isSwitching = false;

    Animation anim;
    /// <summary>
    /// isSet and canAnimate become true only at the end of SetAnims; until then Update returns,
    /// AnimationCarState and OnTrapar do nothing, and incoming remote state is ignored.
    /// </summary>
    bool isSet = false;
    bool canAnimate = false;
    /// <summary>
    /// Set only in SetAnims, when the network view is owned here; it decides whether Update reads
    /// local input and also requires PlayerInfos.IsLFO().
    /// </summary>
    bool isMine = false;

    /// <summary>
    /// 0 after a melee switch (both aim sets off), 1 after LFOSwitchToAutocannon (ah set on), 2
    /// after LFOSwitchToAkimbo (aa set on); it is sent to other peers as handState.
    /// </summary>
    int handheld = 0;

    /// <summary>
    /// When false, Update leaves the aim clips at their last normalized times; every switch
    /// coroutine clears it while its switch clip plays, and only the handheld and akimbo switches
    /// set it again.
    /// </summary>
    public bool calcAims = false;

    /// <summary>
    /// Each array holds eight additive aim clips, indexed up-left, up, up-right, left, right,
    /// down-left, down, down-right as SetAnims fills them; Update writes their normalized times as
    /// blend weights.
    /// </summary>
    AnimationState[] ahAims, aaAims;

    /// <summary>
    /// Additive carve and pitch clips that Update poses from the smoothed lean rather than playing
    /// them.
    /// </summary>
    AnimationState pf, pb, cl, cr;

    float horiRot, vertRot;

    PlayerInfos input;

    NetworkView netView;

    public Transform target, trans;

    /// <summary>
    /// Cleared in SetAnims if setting up any aa clip throws, for example when the model lacks one
    /// of those names; after that every aa loop is skipped.
    /// </summary>
    bool useAa = true;

    /// <summary>
    /// lean is the raw direction, from local input or the last RPC; oldLean follows it smoothly and
    /// is what the clips receive.
    /// </summary>
    public Vector3 lean, oldLean;
    /// <summary>
    /// Smoothed aim values in -1..1 from which the eight weights are derived.
    /// </summary>
    public float oldhori, oldvert;

    /// <summary>
    /// Direction from this transform to target, frozen while holdLook is set.
    /// </summary>
    public Vector3 dirB;

    /// <summary>
    /// 2 is car, where Update stops posing; 1 is ragdoll; any other value is flying.
    /// AnimationCarState sets it locally and AnimationLFOStates sets it on other peers.
    /// </summary>
    public int isCar;

    /// <summary>
    /// Gate for MeleeReady: MeleeAttack clears it, and ReleaseReady sets it again once the attack
    /// clip's length has passed.
    /// </summary>
    bool didReady = true;
    bool holdLook = false;

    public void Awake()
    {
        ahAims = new AnimationState[8];
        aaAims = new AnimationState[8];
        input = PlayerInfos.thisScript;
        trans = transform;
        netView = networkView;

        netLFO = (NetworkLFOInfo)GetComponent(typeof(NetworkLFOInfo));
    }
    public void SetVehicleModel(Transform newModel)
    {
        this.animModel = newModel;
        // SetAnims reads anim, so a model must be set before any other animation call on this
        // component.
        anim = animModel.animation;
        SetAnims();
    }
    public void SetFireTarget(Transform newTarget)
    {
        target = newTarget;
    }
    /// <summary>
    /// The model must contain every clip named outside the two aim loops, because only those loops
    /// catch a missing clip.
    /// </summary>
    public void SetAnims()
    {
        anim.Stop();
        anim.wrapMode = WrapMode.Loop;

        cr = anim["carve_right"];
        cl = anim["carve_left"];
        pf = anim["pitch_forward"];
        pb = anim["pitch_backward"];

        cl.layer = 10;
        cr.layer = 10;
        pf.layer = 10;
        pb.layer = 10;

        cl.blendMode = AnimationBlendMode.Additive;
        cr.blendMode = AnimationBlendMode.Additive;
        pb.blendMode = AnimationBlendMode.Additive;
        pf.blendMode = AnimationBlendMode.Additive;

        cl.wrapMode = WrapMode.ClampForever;
        cr.wrapMode = WrapMode.ClampForever;
        pb.wrapMode = WrapMode.ClampForever;
        pf.wrapMode = WrapMode.ClampForever;

        // At speed 0 the clips never advance by themselves, so only the normalized time that
        // Update writes moves them.
        cr.speed = 0f;
        cl.speed = 0f;
        pf.speed = 0f;
        pb.speed = 0f;

        cr.enabled = true;
        cl.enabled = true;
        pf.enabled = true;
        pb.enabled = true;

        cr.weight = 1f;
        cl.weight = 1f;
        pb.weight = 1f;
        pf.weight = 1f;

        ahAims[0] = anim["ah_upLeft"];
        ahAims[1] = anim["ah_up"];
        ahAims[2] = anim["ah_upRight"];
        ahAims[3] = anim["ah_left"];
        ahAims[4] = anim["ah_right"];
        ahAims[5] = anim["ah_downLeft"];
        ahAims[6] = anim["ah_down"];
        ahAims[7] = anim["ah_downRight"];

        aaAims[0] = anim["aa_upLeft"];
        aaAims[1] = anim["aa_up"];
        aaAims[2] = anim["aa_upRight"];
        aaAims[3] = anim["aa_left"];
        aaAims[4] = anim["aa_right"];
        aaAims[5] = anim["aa_downLeft"];
        aaAims[6] = anim["aa_down"];
        aaAims[7] = anim["aa_downRight"];

        // A missing ah clip is only logged, while a missing aa clip also clears useAa.
        foreach (AnimationState item in ahAims) 
        {
            try { 
            item.layer = 9;

            item.blendMode = AnimationBlendMode.Additive;
            item.wrapMode = WrapMode.ClampForever;

            item.speed = 0f;
            // The aim clips start disabled; AnimationLFOStates and the switch coroutines later
            // enable at most one set at a time.
            item.enabled = false;
            item.weight = 1f;
            }
            catch (Exception) { Debug.Log("ohshit. broke on ahAims"); }
        }

        foreach (AnimationState item in aaAims) 
        {
            try { 
            item.layer = 9;

            item.blendMode = AnimationBlendMode.Additive;
            item.wrapMode = WrapMode.ClampForever;

            item.speed = 0f;
            item.enabled = false;
            item.weight = 1f;
            }
            catch (Exception) { useAa = false; Debug.Log("ohshit. broke on aaAims"); }
        }

        anim["car_idle"].wrapMode = WrapMode.Loop;
        anim["on_trapar"].wrapMode = WrapMode.Once;
        anim["on_trapar_handheld"].wrapMode = WrapMode.Once;
        anim["on_trapar_akimbo"].wrapMode = WrapMode.Once;

        anim["melee_attack"].wrapMode = WrapMode.Once;
        // Layer 15 in Blend mode lets the attack override the lower layers while it plays;
        // melee_ready adds on top from layer 16.
        anim["melee_attack"].layer = 15;
        anim["melee_attack"].blendMode = AnimationBlendMode.Blend;

        //Stuff for melee ready
        anim["melee_ready"].wrapMode = WrapMode.ClampForever;
        anim["melee_ready"].layer = 16;
        anim["melee_ready"].blendMode = AnimationBlendMode.Additive;

        anim.Play("car_idle");

        canAnimate = true;
        isSet = true;
        // The owner enters car state at once and starts the repeating state broadcast; remote
        // copies show the target object instead.
        if (netView.isMine)
        {
            AnimationCarState(2);
            isMine = true;
            // SendStates picks a new random delay in this range on every call.
            Invoke("SendStates", UnityEngine.Random.Range(0.25f, 0.3f));
        }
        else
            target.gameObject.SetActive(true);
    }
    public void Update()
    {
        if (isMine)
        {
            if (!canAnimate || !isSet || !PlayerInfos.IsLFO())
                return;
        }
        else
        {
            if (!canAnimate || !isSet)
                return;
        }

        // In car state the carve, pitch and aim clips are disabled, so there is nothing to pose.
        if (isCar == 2)
            return;

        if (isMine)
            lean = new Vector3(PlayerInfos.yaw, PlayerInfos.pitch, PlayerInfos.roll).normalized;

        if (!holdLook)
            dirB = target.position - trans.position;

        horiRot = X3d.AngleAroundAxis(trans.forward, dirB, trans.up);
        vertRot = X3d.AngleAroundAxis(trans.forward, dirB, trans.right);

        if (horiRot >= 90 || !(horiRot > -90)) // Checks for cases like -170 or 170 degrees
            horiRot = 0;
        // The negated comparison also resets a NaN angle to 0, because every comparison with NaN
        // is false.
        if (vertRot >= 90 || !(vertRot > -90))
            vertRot = 0;

        // A fixed 25 % step per frame, independent of frame time: moving from 0 toward 1, oldLean
        // reads 0.25, 0.4375 and then 0.578.
        oldLean = Vector3.Lerp(oldLean, lean, 0.25f);
        // Each pair gets opposite signs of one axis, so a positive x advances carve_right and a
        // negative x advances carve_left; y does the same for pitch_forward and pitch_backward.
        cr.normalizedTime = oldLean.x;
        cl.normalizedTime = oldLean.x * -1;
        pb.normalizedTime = oldLean.y * -1;
        pf.normalizedTime = oldLean.y;

        if (calcAims)
        {
            string netModel = netLFO.modelString;

            // This one model uses a quarter of the measured angle, so a 70 degree offset becomes
            // 17.5 and, after the scaling below, 0.5 instead of 1.
            if (netModel == "Terminus typeR808")
            {
                horiRot /= 4;
                vertRot /= 4;
            }

            // In order to make the AA blending easier, I make horiRot and vertRot go from -1 to 1 instead of  -35 to 35.
            horiRot = Mathf.Clamp(horiRot, -35, 35);
            vertRot = Mathf.Clamp(vertRot, -35, 35);

            // For example, 50 degrees clamps to 35 and gives 1, and -14 degrees gives -0.4.
            horiRot = horiRot / 35;
            vertRot = vertRot / 35;

            // Unlike the lean, this smoothing scales with Time.deltaTime; at 60 fps each frame
            // moves 5 % of the remaining gap.
            oldhori = Mathf.Lerp(oldhori, horiRot, Time.deltaTime * 3);
            oldvert = Mathf.Lerp(oldvert, vertRot, Time.deltaTime * 3);

            float sHori = Mathf.Abs(oldhori);
            float sVert = Mathf.Abs(oldvert);
            // A negative oldvert means up, and a positive oldhori feeds dLeft; on each axis at
            // most one of the two one-sided values is non-zero, and each lies in 0..1.
            float dUp = Mathf.Clamp01(oldvert * -1);
            float dDown = Mathf.Clamp01(oldvert);
            float dLeft = Mathf.Clamp01(oldhori);
            float dRight = Mathf.Clamp01(oldhori * -1);

            // The pure up, down, left and right weights, each reduced by the movement on the other
            // axis. At oldvert = -1 and oldhori = 0, up = 1 and the other three are 0.
            float up = Mathf.Clamp01(dUp - sHori);
            float down = Mathf.Clamp01(dDown - sHori);

            float left = Mathf.Clamp01(dLeft - sVert);
            float right = Mathf.Clamp01(dRight - sVert);

            // Sums of two one-sided values, so each lies in 0..2.
            float urTot = dUp + dRight;
            float ulTot = dUp + dLeft;
            float drTot = dDown + dRight;
            float dlTot = dDown + dLeft;

            // These diagonal weights are computed from the pairwise totals and then reduced by the
            // matching pure-direction weights. At oldvert = -1 and oldhori = 0, urTot = ulTot = 1
            // and the other totals are 0, which makes upLeft = 1 - 0.5 - 0.5 = 0.
            float upLeft = urTot - ((drTot + ulTot) / 2) - ((up + right) / 2);
            // At oldhori = 1 and oldvert = -1, all four pure weights are 0, ulTot = 2, urTot =
            // dlTot = 1 and drTot = 0, so upright = 2 - 1 - 0 = 1 while upLeft = 1 - 1 - 0 = 0.
            float upright = ulTot - ((dlTot + urTot) / 2) - ((up + left) / 2);
            float downLeft = drTot - ((urTot + dlTot) / 2) - ((down + right) / 2);
            float downright = dlTot - ((ulTot + drTot) / 2) - ((down + left) / 2);

            // The indices follow the order set up in SetAnims: 3 is the left clip and gets right,
            // which comes from dRight; 4 is the right clip and gets left, which comes from dLeft.
            ahAims[0].normalizedTime = upLeft;
            ahAims[1].normalizedTime = up;
            ahAims[2].normalizedTime = upright;
            ahAims[3].normalizedTime = right;
            ahAims[4].normalizedTime = left;
            ahAims[5].normalizedTime = downLeft;
            ahAims[6].normalizedTime = down;
            ahAims[7].normalizedTime = downright;
            
            // Both arrays are written every frame (the aa set when the model has its clips), so
            // whichever weapon set is enabled is already in pose when it is switched on.
            if (useAa)
            {
                aaAims[0].normalizedTime = upLeft;
                aaAims[1].normalizedTime = up;
                aaAims[2].normalizedTime = upright;
                aaAims[3].normalizedTime = right;
                aaAims[4].normalizedTime = left;
                aaAims[5].normalizedTime = downLeft;
                aaAims[6].normalizedTime = down;
                aaAims[7].normalizedTime = downright;
            }
        }
    }
    /// <summary>
    /// GUI.Label draws only inside an OnGUI call, so this method must be called from one. With
    /// calcAims on, the values shown are the scaled -1..1 ones; otherwise they are in degrees.
    /// </summary>
    public void DrawDebugAims()
    {
        GUI.Label(new Rect(Screen.width/2, 20, 150, 150), "hori: "+horiRot+"\nvert: "+vertRot + "\ntot: " + (horiRot + vertRot));
    }
    /// <summary>
    /// Reschedules itself, so once SetAnims starts it on the owner it resends the full state every
    /// 0.25 to 0.3 s even when nothing changed; this is also how other peers receive the current
    /// lean.
    /// </summary>
    public void SendStates()
    {
        netView.RPC("AnimationLFOStates", RPCMode.Others, isCar, lean, handheld, calcAims);
        Invoke("SendStates", UnityEngine.Random.Range(0.25f, 0.3f));
    }
    [RPC]
    public void AnimationLFOStates(int state, Vector3 leans, int handState, bool cAims)
    {
        // Only remote copies apply the state, and only after their own SetAnims has run.
        if (!networkView.isMine && canAnimate)
        {
            isCar = state;
            lean = leans;
            calcAims = cAims;
            horiRot = 0;
            vertRot = 0;

            // The same three-way choice as AnimationCarState, but applied directly with Play and
            // without the switch coroutines, so the remote pose jumps instead of crossfading.
            if (state == 2)
            {
                anim.Play("car_idle");

                cl.enabled = false;
                cr.enabled = false;
                pb.enabled = false;
                pf.enabled = false;

                if (useAa)
                    foreach (AnimationState item in aaAims)
                        item.enabled = false;
                foreach (AnimationState item in ahAims)
                    item.enabled = false;
            }
            else if (state == 1)
            {
                anim.Play("ragdoll");
                cl.enabled = false;
                cr.enabled = false;
                pb.enabled = false;
                pf.enabled = false;

                if (useAa)
                    foreach (AnimationState item in aaAims)
                        item.enabled = false;
                foreach (AnimationState item in ahAims)
                    item.enabled = false;
            }
            else
            {
                // handState picks the flight clip and the aim set: 2 plays akimbo with the aa set,
                // 1 plays handheld with the ah set, and any other value plays fly_idle with
                // neither.
                switch (handState)
                {
                    case 2:
                        anim.Play("fly_akimbo");
                        if (useAa)
                            foreach (AnimationState item in aaAims)
                                item.enabled = true;
                        foreach (AnimationState item in ahAims)
                            item.enabled = false;
                        break;
                    case 1:
                        anim.Play("fly_handheld");
                        if (useAa)
                            foreach (AnimationState item in aaAims)
                                item.enabled = false;
                        foreach (AnimationState item in ahAims)
                            item.enabled = true;
                        break;
                    default:
                        anim.Play("fly_idle");
                        if (useAa)
                            foreach (AnimationState item in aaAims)
                                item.enabled = false;
                        foreach (AnimationState item in ahAims)
                            item.enabled = false;
                        break;
                }

                cl.enabled = true;
                cr.enabled = true;
                pf.enabled = true;
                pb.enabled = true;
            }
        }
    }
    public void CarUpdate()
    {
    }
    /// <summary>
    /// Does nothing before SetAnims has run. It records the state, sets up the clips for it and
    /// tells other peers; SetAnims calls it first with state 2.
    /// </summary>
    public void AnimationCarState(int state)
    {
        if (isSet)
        {
            isCar = state;

            if (state == 2)
            {
                anim.CrossFade("car_idle");

                cl.enabled = false;
                cr.enabled = false;
                pb.enabled = false;
                pf.enabled = false;

                foreach (AnimationState item in ahAims)
                    item.enabled = false;
                if (useAa)
                {
                    foreach (AnimationState item in aaAims)
                        item.enabled = false;
                }

                // Entering car state hides both weapon slots, while ragdoll leaves them as they
                // were.
                weapons.Display(0, false);
                weapons.Display(1, false);
            }
            else if (state == 1)
            {
                anim.CrossFade("ragdoll");
                cl.enabled = false;
                cr.enabled = false;
                pb.enabled = false;
                pf.enabled = false;

                foreach (AnimationState item in ahAims)
                    item.enabled = false;
                if (useAa)
                    foreach (AnimationState item in aaAims)
                        item.enabled = false;
            }
            else
            {
                // This keeps the current weapon kind. From 0 it goes through LFOSwitchToMelee and
                // ends at 0; from 1 or 2 it goes through LFOSwitchTo2Handed and ends at 1 or 2,
                // chosen by PlayerInfos.handheld. The value is flipped first only so that each
                // coroutine's guard lets it through.
                if (handheld == 0)
                {
                    handheld = 1;
                    StartCoroutine(LFOSwitchToMelee());
                }
                else
                {
                    handheld = 0;
                    LFOSwitchTo2Handed();
                }

                // Each coroutine has already run to its first yield and set the final handheld, so
                // the trapar clip matches it; for example, 0 plays on_trapar and queues fly_idle.
                OnTrapar();

                cl.enabled = true;
                cr.enabled = true;
                pf.enabled = true;
                pb.enabled = true;
            }
            
            canAnimate = true;
            isSet = true;

            // Sent after OnTrapar, so peers receive the new handheld value.
            networkView.RPC("AnimationLFOStates", RPCMode.Others, isCar, lean, handheld, calcAims);
        }
    }

    public void OnTrapar()
    {
        if (isSet)
        {
            switch (handheld)
            {
                case 1:
                    // Play leaves an already playing clip where it is, so Stop comes first to
                    // rewind it; PlayQueued then starts the matching flight loop when the one-shot
                    // ends.
                    anim.Stop("on_trapar_handheld");
                    anim.Play("on_trapar_handheld");
                    anim.PlayQueued("fly_handheld");

                    break;
                case 2:
                    anim.Stop("on_trapar_akimbo");
                    anim.Play("on_trapar_akimbo");
                    anim.PlayQueued("fly_akimbo");
                    break;
                default:
                    anim.Stop("on_trapar");
                    anim.Play("on_trapar");
                    anim.PlayQueued("fly_idle");
                    break;
            }
        }
    }
    /// <summary>
    /// Runs only when handheld is not 0 and isCar is not 2. It turns off both aim sets and
    /// calcAims, which stays off, plays switchMelee, and after 0.5 s shows weapon slot 0 and fades
    /// to fly_idle.
    /// </summary>
    public IEnumerator LFOSwitchToMelee()
    {
        //The LFO is going to turn into a 1h melee
        if (handheld != 0)
        {
            if (isCar == 2)
                Debug.Log("oh no, we're a car");
            else
            {
                isSwitching = true;

                int i;

                for (i = 0; i < ahAims.Length; i++)
                {
                    ahAims[i].enabled = false;
                }

                if (useAa)
                {
                    for (i = 0; i < aaAims.Length; i++)
                    {
                        aaAims[i].enabled = false;
                    }
                }

                // Set before the first yield, so code that continues after StartCoroutine, such as
                // OnTrapar, already sees 0.
                handheld = 0;


                anim.CrossFade("switchMelee", 0.2f);
                calcAims = false;

                weapons.Display(1, false);

                yield return new WaitForSeconds(0.5f);
                weapons.Display(0, true);
                anim.CrossFade("fly_idle");
                weapons.Display(1, false);
                isSwitching = false;
                yield return null;
            }
        }
    }
    /// <summary>
    /// Returns at once unless handheld is 0. Akimbo, Laser, TAC1 and Shotgun use the akimbo set;
    /// Autocannon, ZL-96 and any other name use the handheld set.
    /// </summary>
    public void LFOSwitchTo2Handed()
    {
        if (handheld > 0)
            return;

        if (isCar == 2)
            Debug.Log("oh no, we're a car");
        else
        {
            isSwitching = true;

            switch (PlayerInfos.handheld)
            {
                case "Autocannon":
                    StartCoroutine(LFOSwitchToAutocannon());
                    break;
                case "Akimbo":
                    StartCoroutine(LFOSwitchToAkimbo());
                    break;

                case "Laser":
                    StartCoroutine(LFOSwitchToAkimbo());
                    break;
                case "TAC1":
                    StartCoroutine(LFOSwitchToAkimbo());
                    break;
                case "ZL-96":
                    StartCoroutine(LFOSwitchToAutocannon());
                    break;
                case "Shotgun":
                    StartCoroutine(LFOSwitchToAkimbo());
                    break;
                default:
                    StartCoroutine(LFOSwitchToAutocannon());
                    break;
            }
        }
    }
    /// <summary>
    /// Enables the ah set and sets handheld to 1 before its first yield. calcAims stays off during
    /// the 0.5 s switchHandheld fade; then weapon slot 1 is shown and aiming resumes with
    /// fly_handheld.
    /// </summary>
    IEnumerator LFOSwitchToAutocannon()
    {
        int i;

        for (i = 0; i < ahAims.Length; i++)
        {
            ahAims[i].enabled = true;
        }

        if (useAa)
            for (i = 0; i < aaAims.Length; i++)
            {
                aaAims[i].enabled = false;
            }

        handheld = 1;
        calcAims = false;
        anim.CrossFade("switchHandheld", 0.2f);
        weapons.Display(0, false);

        yield return new WaitForSeconds(0.5f);
        weapons.Display(1, true);

        anim.CrossFade("fly_handheld");


        calcAims = true;
        weapons.Display(0, false);
        isSwitching = false;
        yield return null;
    }

    /// <summary>
    /// Works like LFOSwitchToAutocannon but uses the aa set and handheld 2; when useAa is false, no
    /// aim clips are enabled in this mode.
    /// </summary>
    IEnumerator LFOSwitchToAkimbo()
    {
        int i;

        if (useAa)
            for (i = 0; i < aaAims.Length; i++)
            {
                aaAims[i].enabled = true;
            }

        for (i = 0; i < ahAims.Length; i++)
        {
            ahAims[i].enabled = false;
        }

        handheld = 2;

        calcAims = false;

        anim.CrossFade("switchAkimbo", 0.2f);

        weapons.Display(0, false);


        yield return new WaitForSeconds(0.5f);

        weapons.Display(1, true);
        anim.CrossFade("fly_akimbo");
        weapons.Display(0, false);
        calcAims = true;

        isSwitching = false;
        yield return null;
    }

    [RPC]
    public void MeleeAttack()
    {
        // Ignored while an attack is still playing, so repeated calls cannot restart it.
        if (anim.IsPlaying("melee_attack"))
            return;

        anim.Stop("melee_ready");
        anim.Play("melee_attack");

        didReady = false;

        // didReady stays false for the attack clip's length, which blocks MeleeReady until
        // ReleaseReady runs.
        Invoke("ReleaseReady", anim["melee_attack"].length);

        // Only the owner forwards the call; receiving copies have isMine false and do not send it
        // again, so the RPC does not loop.
        if(netView.isMine)
            netView.RPC("MeleeAttack", RPCMode.Others);
    }
    [RPC]
    public void MeleeReady()
    {
        if (anim.IsPlaying("melee_attack"))
            return;

        if (anim.IsPlaying("melee_ready"))
            return;

        // Besides the attack timer, StopMelee on the owner also clears didReady, which blocks this
        // until a later MeleeAttack schedules ReleaseReady.
        if (!didReady)
            return;

        anim.Play("melee_ready");
        didReady = true;


        if (netView.isMine)
            netView.RPC("MeleeReady", RPCMode.Others);
    }
    public void ReleaseReady()
    {
        didReady = true;
    }
    [RPC]
    public void StopMelee()
    {
        anim.Stop("melee_ready");
        if (netView.isMine)
        {
            netView.RPC("StopMelee", RPCMode.Others);
            didReady = false;
        }
    }
    /// <summary>
    /// While true, Update keeps aiming along the last dirB instead of toward the current target
    /// position.
    /// </summary>
    public void HoldLook(bool state)
    {
        holdLook = state;
    }
}

/*
 * Runs one networked player's shoulder, hand, melee and special weapons. On the owning instance,
 * Update calls LocalUpdate each frame. LocalUpdate sets each weapon's inAngle flag by comparing
 * the body's forward with angleChecker, which is turned toward fireTarget every frame. It also
 * sends mouse and number-key input to the selected weapon and keeps lockTarget through
 * LockManager. Start and stop of firing, and Display changes, go to other instances by RPC, where
 * the handlers replay them through NetFire and Display. currentShould and currentHand hold the
 * selection that every firing path reads.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class LFOWeapons : MonoBehaviour {

public Transform fireTarget;
public TargetReticle fireTargetScript;
public Transform lockTarget;
/// <summary>
/// LocalUpdate reads isSwitching with no null check, so this must be assigned before the owner's
/// first Update.
/// </summary>
public AnimationLFO animator = null;  //set it in the prefab

    private NetworkView netView;
public float playerId;


public Weapons rightScript;
public Weapons leftScript;
public Weapons handScript;
public Weapons meleeScript;
public Weapons specScript;

public Transform angleChecker;

/// <summary>
/// Picks which shoulder slot mouse2 fires; empty means nothing fires.
/// </summary>
public shoulder currentShould = shoulder.left;
/// <summary>
/// True selects the hand weapon for mouse1, false selects melee.
/// </summary>
public bool currentHand = false;


private float lastLeft;
private float lastRight;

private PlayerInfos input;

public bool handInAngle = false;
public bool shoulderInAngle = false;
/// <summary>
/// Set by NetLeft, NetRight and NetHand; a start message that arrives later clears them and cancels
/// the delayed stop.
/// </summary>
public bool oooFL = false;
public bool oooFR = false;
public bool oooFH = false;

public void Awake() {
    netView = networkView;
    if (netView.isMine) playerId = PlayerInfos.playerIdentity;
    // The child sits at the body's origin, so only its rotation differs from the body's, and the
    // angle checks measure just the aim direction.
    angleChecker = new GameObject("angleChecker").transform;
    angleChecker.parent = transform;
    angleChecker.localPosition = Vector3.zero;
}

public void Start () {

    // Non-owning copies are disabled before their first Update and act only through the RPC
    // handlers.
    if (!netView.isMine) {
    enabled = false;
    return;
    }
    
    input = (PlayerInfos)GameObject.Find("Generalscripts").GetComponent(typeof(PlayerInfos));

}

public void Update () {

	// Pitch follows time scale, e.g. a timeScale of 0.5 plays weapon audio at half pitch.
	audio.pitch = Time.timeScale * 1f;
	// Using the body's up as the LookAt up vector keeps angleChecker's roll aligned with the body.
	angleChecker.LookAt(fireTarget,transform.up);

	 if(!netView.isMine)
	 	NetworkUpdate();
	 else
		LocalUpdate();
}

private void LocalUpdate () {

    // Shoulder weapons count as aimed if the target is within 25° of forward, or within 25° of
    // forward+up, the direction 45° above forward.
    if (CheckShoulderFiringAngle(25)||CheckUpAngle(25)) {
        shoulderInAngle = true;
        if (leftScript) leftScript.inAngle = true;
        if (rightScript) rightScript.inAngle = true;
    } else {
        shoulderInAngle = false;
        if (leftScript) leftScript.inAngle = false;
        if (rightScript) rightScript.inAngle = false;
    }
        
    
    Fire();
    if (PlayerInfos.mouse2Up) UpMouse();
	
	// Hand and melee use a wider 50° cone around forward.
	if (CheckShoulderFiringAngle(50)) {
	    handInAngle = true;
	    if (handScript) handScript.inAngle = true;
        if (meleeScript) meleeScript.inAngle = true;
	} else {
	    handInAngle = false;
	    if (handScript) handScript.inAngle = false;
        if (meleeScript) meleeScript.inAngle = false;
	}
	

    
    // The hand weapon's Fire runs on every held frame, but the start RPC goes out only when
    // mouse1Do is set.
    if (PlayerInfos.mouse1 && !animator.isSwitching ) {
        if (currentHand) {
                if (handScript) {
                    handScript.Fire(lockTarget);
                    if (PlayerInfos.mouse1Do) netView.RPC("NetHand",RPCMode.Others,true);
                }
        } else {
            if (meleeScript) meleeScript.Fire(lockTarget);
        }
    } else if (PlayerInfos.mouse1Up) {
        if (currentHand) {
            StopHandFire();
        } else {
            // On release, melee fires once more with no lock target.
            if (meleeScript && !animator.isSwitching) meleeScript.Fire();
        }
    }

    
    // Key 3 swaps sides and stops the current side first; with only one side present it stays put,
    // e.g. left selected with no right stays left. From special or empty, left is preferred, then
    // right.
    if (Input.GetButtonDown("3")) {
            if (!leftScript && !rightScript) {
                currentShould = shoulder.empty;
            } else {
                switch (currentShould) {
                    case shoulder.left:
                        if (rightScript) {
                            StopFire();
                            currentShould = shoulder.right;
                        } else currentShould = shoulder.left;
                    break;
                    case shoulder.right:
                        if (leftScript) {
                            StopFire();
                            currentShould = shoulder.left;
                        } else currentShould = shoulder.right;
                    break;
                    default:
                        if (leftScript) {
                            StopFire();
                            currentShould = shoulder.left;
                        } else if (rightScript) currentShould = shoulder.right;
                    break;
                    
                }
            }
            
        
        
    }
    
    if (Input.GetButtonDown("1") && !animator.isSwitching) {
             // Must run before currentHand is cleared, because StopHandFire does nothing once
             // currentHand is false.
             StopHandFire();
            currentHand = false;
            animator.StartCoroutine(animator.LFOSwitchToMelee());
    }
    
    if (Input.GetButtonDown("2") && handScript && !animator.isSwitching) {
             currentHand = true;
             animator.StopMelee();
             animator.LFOSwitchTo2Handed();
    }
    
    if (Input.GetButtonDown("4") && specScript) {
             StopFire();
            currentShould = shoulder.special;
    }
    
    // An existing lock is rechecked against the aim; otherwise a new one is picked from all
    // targetable transforms. Releasing lock clears it.
    if (PlayerInfos.@lock) {
        if (lockTarget) lockTarget = LockManager.CheckLockAngle(angleChecker,lockTarget);
        else    lockTarget = LockManager.GetLockTarget(angleChecker,fireTarget,GameSetup.TargetableTransforms());
    } else lockTarget = null;
}

public void Fire() {

    // Normalizes the selection when no left weapon exists, e.g. left selected, left missing and
    // right present gives right; special is kept only while specScript exists.
    if (!leftScript) {
        if (!rightScript && currentShould != shoulder.special) {
            currentShould = shoulder.empty;
        } else if (currentShould == shoulder.special && specScript) {
            currentShould = shoulder.special;
        } else {
            currentShould = shoulder.right;
        }
    }
    
     if (PlayerInfos.mouse2 && currentShould != shoulder.empty) {
    switch (currentShould) {
        case shoulder.left :
        
            leftScript.Fire(lockTarget);
            if (PlayerInfos.mouse2Do) netView.RPC("NetLeft",RPCMode.Others,true);
            
            break;
        case shoulder.right :
            rightScript.Fire(lockTarget);
            
            if (PlayerInfos.mouse2Do) netView.RPC("NetRight",RPCMode.Others,true);
            break;
            
        // The special weapon fires with no RPC, so other instances are not told.
        case shoulder.special :
            specScript.Fire(lockTarget);
            break;

    }

    }

}

/// <summary>
/// Tells other instances to stop, then stops the local weapon. Special has nothing to stop.
/// </summary>
public void StopFire() {
 switch (currentShould) {
    case shoulder.right :
        if (rightScript) {

            netView.RPC("NetRight",RPCMode.Others,false);
        rightScript.StopFire(lockTarget);
        }
        break;
    case shoulder.left :
        if (leftScript) {

            netView.RPC("NetLeft",RPCMode.Others,false);
        leftScript.StopFire(lockTarget);
        }
        break;
        
    case shoulder.special :
        break;
    }
 
}

public void UpMouse() {
     switch (currentShould) {
    case shoulder.right :
        if (rightScript) {
            netView.RPC("NetRight",RPCMode.Others,false);
            rightScript.StopFire(lockTarget);
            // Runs after StopFire so the weapon is already stopped when it handles the release.
            rightScript.UpMouse(lockTarget);
        }
        break;
    case shoulder.left :
        if (leftScript) {
            netView.RPC("NetLeft",RPCMode.Others,false);
        leftScript.StopFire(lockTarget);
        leftScript.UpMouse(lockTarget);
        }
        break;
    case shoulder.special :
        break;
    }
}

public void StopHandFire() {
    if (currentHand) {
        if (handScript) {
        netView.RPC("NetHand",RPCMode.Others,false);
        handScript.StopFire(lockTarget);
        }
    } 
}

/// <summary>
/// Vector3.Angle gives 0–180°, and an angle equal to the limit counts as inside.
/// </summary>
public bool CheckShoulderFiringAngle(float angleLimit) {

	float angle = Vector3.Angle(transform.forward,angleChecker.forward);
	if (angle > angleLimit) return false;
	else return true;
	
}

public bool CheckUpFiringAngle(float angleLimit) {

	float angle = Vector3.Angle(transform.up,angleChecker.forward);
	if (angle > angleLimit) return false;
	else return true;
	
}

public bool CheckUpAngle(float angleLimit) {

	float angle = Vector3.Angle(transform.forward + transform.up,angleChecker.forward);
	if (angle > angleLimit) return false;
	else return true;
	
}

private void NetworkUpdate() {

	// Uses one 45° cone for all four weapons instead of the owner's separate 25° and 50° cones.
	if (CheckShoulderFiringAngle(45)) {
	    if (leftScript) leftScript.inAngle = true;
	    if (rightScript) rightScript.inAngle = true;
	    if (handScript) handScript.inAngle = true;
        if (meleeScript) meleeScript.inAngle = true;
	} else {
	    if (leftScript) leftScript.inAngle = false;
	    if (rightScript) rightScript.inAngle = false;
	    if (handScript) handScript.inAngle = false;
        if (meleeScript) meleeScript.inAngle = false;
	}


}

public bool IsMelee() {

    // Melee is simply the case where the hand weapon is not selected.
    return !currentHand;

}

//NETWORKING

[RPC]
public IEnumerator NetLeft(bool startFire, NetworkMessageInfo info) {

	if (!netView.isMine)  {

		if (leftScript) {
            // A stop that arrives while the weapon is still net-firing sets the flag, and a start
            // clears it. Stop is then sent again after 0.5 s unless a start came in between, so
            // firing cannot get stuck on.
            oooFL = !startFire && leftScript.IsNetFiring();
			// The flag above is computed before this call, so IsNetFiring still shows the state
			// from before this message.
			leftScript.NetFire(startFire);
			
			if (oooFL) {
			// Because the handler is an IEnumerator it can wait, so the repeated stop comes 0.5 s
			// later without blocking.
			yield return new WaitForSeconds(0.5f);
			if (oooFL) leftScript.NetFire(false);
			oooFL = false;
			}
		}

	}
}

[RPC]
public IEnumerator NetRight(bool startFire) {

	if (!netView.isMine)  {

		if (rightScript) {
			// Same stuck-fire guard as NetLeft, for the right shoulder.
			oooFR = !startFire && rightScript.IsNetFiring();
    		rightScript.NetFire(startFire);
			if (oooFR) {
			yield return new WaitForSeconds(0.5f);
			if (oooFR) rightScript.NetFire(false);
			oooFR = false;
			}
		}

	}
}

/// <summary>
/// weap codes: 0 melee, 1 hand, 2 left, 3 right. Any other value changes nothing locally but is
/// still forwarded.
/// </summary>
public void Display (int weap, bool state) {
    switch (weap) {
        case 2 :
            if (leftScript) leftScript.Display(state);
            break;
        case 3 :
            if (rightScript) rightScript.Display(state);
            break;
        case 1 :
            if (handScript) handScript.Display(state);
            break;
        case 0 :
            if (meleeScript) meleeScript.Display(state);
            break;
    }
    
    // Only the owner broadcasts. Remote copies reach Display through NetDisplay and fail this
    // check, so the message does not echo back.
    if (netView.isMine) netView.RPC("NetDisplay",RPCMode.Others, weap, state);
}

[RPC]
public IEnumerator NetHand(bool startFire) {

	if (!netView.isMine)  {

		if (handScript) {
			// Same stuck-fire guard as NetLeft, for the hand weapon.
			oooFH = !startFire && handScript.IsNetFiring();
    		handScript.NetFire(startFire);
			if (oooFH) {
			yield return new WaitForSeconds(0.5f);
			if (oooFH) handScript.NetFire(false);
			oooFH = false;
			}
		}

	}
}

[RPC]
public void NetDisplay(int weap, bool state) {

		Display(weap,state);


}
}

/*
 * Drives a spectator camera rig that either rides parented to a random target or flies freely.
 * Start hands it the game camera. LateUpdate reads the mode and target input, then runs the active
 * mode. weDestroyed marks deliberate removal, so OnDisable asks the player script to respawn a
 * spectator only when the rig went away for another reason.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[global::System.Serializable]
public class SpectatorControl : MonoBehaviour
{
    private int spectateMode = 1;

    public Transform followTarget;

    public PlayerCam cam;

    public PlayerMovement origiPlayerScript;

    private int targetCount = 0;

    private bool weDestroyed = false;

    public virtual void Start()
    {
        PlayerInfos.mySpectate = this;
        // Without a player script, the rig logs an error, marks itself deliberately destroyed,
        // disconnects and loads the main menu.
        if (origiPlayerScript != null)
        {
            GameSetup.ChangeCam(cam.transform);
        }
        else
        {
            DebugConsole.LogError("Attempted to start up a spectator camera, but we haven\'t set the variable for which is the original player script. This would cause a lot of problems, so I\'m returning to the main menu");
            weDestroyed = true;
            Destroy(gameObject);
            Network.Disconnect();
            Application.LoadLevel("Main_Menu");
        }
    }

    public virtual void LateUpdate()
    {
        CheckStateChange();
        // Mode 1 is parented follow and mode 2 is free flight; other values do nothing.
        if (spectateMode == 1)
        {
            ParentedFollowMode();
        }
        else if (spectateMode == 2)
        {
            FreeMoveMode();
        }
    }

    public virtual void CheckStateChange()
    {
        // mouse2Do swaps the two modes; mouse1Do picks a new random target, possibly the same one.
        if (PlayerInfos.mouse2Do)
        {
            if (spectateMode == 1)
            {
                spectateMode = 2;
            }
            else if (spectateMode == 2)
            {
                spectateMode = 1;
            }
        }

        if (PlayerInfos.mouse1Do)
        {
            GetFollowTarget();
        }
    }

    public virtual void FollowMode()
    {
        transform.parent = null;
        Vector3 axies = new Vector3(PlayerInfos.steer, 0f, PlayerInfos.pitch);
        cam.horizontal = cam.horizontal + axies.x * 0.1f;
        cam.vertical = cam.vertical + axies.z * 0.1f;
        if (PlayerInfos.jumpMom)
        {
            cam.horizontal = 0f;
            cam.vertical = 0f;
        }

        if (followTarget != null)
        {
            transform.position = Vector3.Lerp(transform.position, followTarget.position, 0.05f);
        }
        else
        {
            GetFollowTarget();
        }
    }

    public virtual void FreeMoveMode()
    {
        transform.parent = null;
        Vector3 axies = new Vector3(PlayerInfos.steer, 0f, PlayerInfos.pitch);
        // Normalizing keeps diagonal input as fast as straight input. Speed is 300 units per
        // second when sprinting, otherwise 50.
        axies.Normalize();
        if (PlayerInfos.sprintBool)
        {
            axies *= 300;
        }
        else
        {
            axies *= 50;
        }

        // Movement follows the camera's facing but applies in world space, so the rig's own
        // rotation does not matter.
        transform.Translate(cam.transform.forward * axies.z * Time.deltaTime, Space.World);
        transform.Translate(cam.transform.right * axies.x * Time.deltaTime, Space.World);
    }

    public virtual void ParentedFollowMode()
    {
        Vector3 axies = new Vector3(PlayerInfos.steer, 0f, PlayerInfos.pitch);
        // Input adds 0.1 per frame to the camera angles; jumpMom resets them and snaps the rig
        // onto the target.
        cam.horizontal = cam.horizontal + axies.x * 0.1f;
        cam.vertical = cam.vertical + axies.z * 0.1f;
        if (PlayerInfos.jumpMom)
        {
            cam.horizontal = 0f;
            cam.vertical = 0f;
            transform.localPosition = Vector3.zero;
        }

        if (followTarget != null)
        {
            transform.parent = followTarget;
        }
        else
        {
            GetFollowTarget();
        }
    }

    public virtual void GetFollowTarget()
    {
        global::UnityEngine.Transform[] targets = GameSetup.LFOTransforms();
        // With no targets the rig drops to free flight. Random.Range excludes its int upper bound,
        // so 3 targets give indices 0 to 2.
        if (UnityScript.Lang.Extensions.get_length(targets) == 0)
        {
            spectateMode = 2;
            targetCount = 0;
        }
        else
        {
            targetCount = UnityScript.Lang.Extensions.get_length(targets);
            followTarget = targets[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(targets, UnityEngine.Random.Range(0, UnityScript.Lang.Extensions.get_length(targets)))];
        }
    }

    public virtual void OnDisable()
    {
        if (!weDestroyed)
        {
            origiPlayerScript.SpawnSpectate();
        }
    }

    public virtual void OnApplicationQuit()
    {
        // Unity calls this before objects are disabled on quit, so quitting does not spawn a new
        // spectator.
        weDestroyed = true;
    }

    public virtual void ExitSpectate()
    {
        origiPlayerScript.StopVehicle();
        weDestroyed = true;
        Destroy(gameObject);
    }

    public virtual void OnGUI()
    {
        if (Screen.lockCursor || PlayerInfos.IsUsingStore())
        {
            return;
        }

        // Lower depth draws on top. The button hides while the cursor is locked or a store is
        // open.
        GUI.depth = -26;
        GUILayout.BeginArea(new Rect(0, Screen.height / 2, 130, Screen.height / 2));
        if (GUILayout.Button("Stop spectating", GameSetup.mainSkin.GetStyle("graybackbutton")))
        {
            ExitSpectate();
        }

        GUILayout.EndArea();
    }

    public virtual void Main()
    {
    }
}

/*
 * Death camera: DeathCamera takes over the view, detaches the camera and records its spot. Update
 * then holds it there while turning it toward the explosion point. After extTime seconds, the
 * coroutine stops the player's vehicle and destroys the camera object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DeathCam : MonoBehaviour
{
    public Quaternion newrotation;
    public Vector3 deathLocation;
    public Vector3 explodeTarget;
    PlayerMovement tempScript;

    public DeathCam()
    {
    }
    public void Update()
    {
        var relativePos = explodeTarget - transform.position;
        var rotation = Quaternion.LookRotation(relativePos);
        // A fixed 0.1 per frame, so the turn speed depends on the frame rate.
        transform.rotation = Quaternion.Lerp(transform.rotation, rotation, 0.1f);
        transform.position = deathLocation;

    }
    public IEnumerator DeathCamera(Vector3 explosion, PlayerMovement playerscript, float extTime)
    {
        GameSetup.ChangeCam(transform);
        tempScript = playerscript;
        explodeTarget = explosion;
        deathLocation = transform.position;
        // Unparenting keeps the camera from moving with its former parent; Update also re-pins it
        // to deathLocation every frame.
        transform.parent = null;
        yield return new WaitForSeconds(extTime);
        playerscript.StopVehicle();
        Object.Destroy(gameObject);
    }

    public void Main()
    {
    }
}

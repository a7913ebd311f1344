/*
 * Orbit camera built on LFOCam's fields. LateUpdate, which runs after the target has moved, turns
 * locked-cursor mouse motion into the orbit angles x and y and eases distance toward prevDist. It
 * then places the camera around the target, shifted by the strafe offsets and slideView. The
 * scroll wheel changes prevDist within minMaxDist, Strafe eases the offsets, and ResetRot snaps
 * the orbit angles to a given rotation.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class SpearheadCam : LFOCam
{

    public SpearheadCam()
    {
    }

    public override void LateUpdate()
    {
        if (target && !dead)
        {
            float timeScale;
            float mouseX;
            float mouseY;
            if (Screen.lockCursor)
            {
                timeScale = Time.timeScale;
                if (PlayerInfos.ignoreTime)
                {
                    // With ignoreTime the deltas are divided by timeScale, so the view turns at
                    // the same rate in slow motion, and each delta is capped at 8 degrees.
                    mouseX = Input.GetAxis("Mouse X") * xSpeed * Time.deltaTime * (1 / timeScale);
                    mouseY = Input.GetAxis("Mouse Y") * ySpeed * Time.deltaTime * (1 / timeScale);
                    mouseX = Mathf.Clamp(mouseX, 8f * -1, 8f);
                    mouseY = Mathf.Clamp(mouseY, 8f * -1, 8f);
                }
                else
                {
                    mouseX = Input.GetAxis("Mouse X") * xSpeed * Time.deltaTime * timeScale;
                    mouseY = Input.GetAxis("Mouse Y") * ySpeed * Time.deltaTime * timeScale;
                    // Otherwise input scales with timeScale and the cap scales with its square; at
                    // timeScale 0.5 the cap is 2.
                    mouseX = Mathf.Clamp(mouseX, 8f * -1 * timeScale * timeScale, 8f * timeScale * timeScale);
                    mouseY = Mathf.Clamp(mouseY, 8f * -1 * timeScale * timeScale, 8f * timeScale * timeScale);
                }

                x += mouseX;
                y -= mouseY;
            }

            primaryTarget = target.position;
            // Eases 10% of the way toward prevDist each frame.
            distance = Mathf.Lerp(distance, prevDist, 0.1f);
            Quaternion rotation = Quaternion.Euler(y, x, 0f);
            // The offset is rotated into orbit space, pulled back by distance plus speedDist and
            // shifted by the strafe offsets.
            Vector3 position = rotation * new Vector3(horizontal, vertical, distance * -1 - speedDist) + primaryTarget;
            transform.rotation = rotation;
            transform.position = position;
            transform.Translate(Vector3.right * slideView.x);
            transform.Translate(Vector3.up * slideView.y);
        }

        // The scroll wheel adjusts prevDist only while it is strictly inside minMaxDist; at or
        // past a bound it is pushed 0.25 back inside. Each result is truncated to an int.
        if (!(prevDist <= minMaxDist.x) && !(prevDist >= minMaxDist.y))
            prevDist = (int)(prevDist - Input.GetAxis("Mouse ScrollWheel") * 10);
        else if (!(prevDist > minMaxDist.x))
            prevDist = (int)(minMaxDist.x + 0.25f);
        else if (!(prevDist < minMaxDist.y))
            prevDist = (int)(minMaxDist.y - 0.25f);
    }

    public override void Strafe(float yaw, float pitch, bool center)
    {
        // Eases the offsets toward yaw and pitch/1.3, each scaled by half of prevDist, at a rate
        // of 0.1 times deltaTime; with center set, the same step runs a second time.
        horizontal = Mathf.Lerp(horizontal, yaw * (prevDist / 2), 0.1f * Time.deltaTime);
        vertical = Mathf.Lerp(vertical, pitch / 1.3f * (prevDist / 2), 0.1f * Time.deltaTime);
        if (center)
        {
            horizontal = Mathf.Lerp(horizontal, yaw * (prevDist / 2), 0.1f * Time.deltaTime);
            vertical = Mathf.Lerp(vertical, pitch / 1.3f * (prevDist / 2), 0.1f * Time.deltaTime);
        }
    }

    /// <summary>
    /// Takes pitch and yaw from newRot's Euler angles, so later mouse input continues from there,
    /// and places the camera at once without the slideView shift.
    /// </summary>
    public void ResetRot(Quaternion newRot)
    {
        y = newRot.eulerAngles.x;
        x = newRot.eulerAngles.y;
        Quaternion rotation = Quaternion.Euler(y, x, 0f);
        Vector3 position = rotation * new Vector3(horizontal, vertical, distance * -1 - speedDist) + primaryTarget;
        transform.rotation = rotation;
        transform.position = position;
    }

    public override void Main()
    {
    }
}

/*
 * Points an indicator toward the last hit and flashes its material. Awake stores the material's
 * original color and hides it, and DamagePos records the hit direction and time. Every frame,
 * Update eases the rotation toward that direction and fades the color back to clear.
 */
using UnityEngine;

[System.Serializable]
public class DamageIndicator : MonoBehaviour
{
    private Transform trans;
    public Renderer myMesh;
    private Material myMat;
    private Color startColor;
    float hitTime;
    private Quaternion hitRot;

    public DamageIndicator()
    {
    }
    public void Awake()
    {
        trans = transform;
        // Reading .material gives this renderer its own material instance, so the fade does not
        // touch other renderers sharing the asset.
        myMat = myMesh.material;
        startColor = myMat.color;
        myMat.color = Color.clear;
        hitRot = trans.rotation;
    }
    /// <summary>
    /// Update swings the indicator toward the hit (deltaTime*10 of the way each frame) instead of
    /// snapping.
    /// </summary>
    public void DamagePos(Vector3 newPos)
    {
        var relativePos = newPos - trans.position;
        hitRot = Quaternion.LookRotation(relativePos);
        hitTime = Time.time;
    }
    public void Update()
    {
        trans.rotation = Quaternion.Lerp(trans.rotation, hitRot, Time.deltaTime * 10);
        // The blend factor is the seconds since the hit, clamped to 0..1 by Color.Lerp. The color
        // is full startColor at the hit, halfway 0.5 s later and clear after 1 s. Before any hit,
        // hitTime is 0, so it is clear once the game is a second in.
        myMat.color = Color.Lerp(startColor, Color.clear, Time.time - hitTime);
    }

    public void Main()
    {
    }
}

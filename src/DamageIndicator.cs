using UnityEngine;

[System.Serializable]
public class DamageIndicator : MonoBehaviour
{
    private Transform trans;
    public Renderer myMesh;
    private Material myMat;
    private Color startColor;
    float hitTime;

    public DamageIndicator()
    {
    }
    public void Awake()
    {
        trans = transform;
        myMat = myMesh.material;
        startColor = myMat.color;
        myMat.color = Color.clear;
    }
    /// <summary>
    /// Turns only a tenth of the way per frame at 60 fps (deltaTime*10 ≈ 0.17), so the indicator
    /// swings toward the hit instead of snapping.
    /// </summary>
    public void DamagePos(Vector3 newPos)
    {
        var relativePos = newPos - trans.position;
        var rotation = Quaternion.LookRotation(relativePos);
        // Resetting hitTime on every hit restarts the fade.
        trans.rotation = Quaternion.Lerp(trans.rotation, rotation, Time.deltaTime * 10);
        hitTime = Time.time;
    }
    public void Update()
    {
        // Fades from full to clear over one second after the last hit. Lerp clamps, so it stays
        // clear afterwards.
        myMat.color = Color.Lerp(startColor, Color.clear, Time.time - hitTime);
    }

    public void Main()
    {
    }
}

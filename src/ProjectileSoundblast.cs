/*
 * Plays a sound blast that behaves differently on the owner and on other peers. On the owner it
 * schedules network destruction at 26 s and starts the volume fade at 5.6 s. On every other peer,
 * at 5.6 s it disables input and the HUD, restoring input at 15.6 s and the HUD at 25.6 s. Each
 * frame the scale and the renderer colours blend over scaleTime, and the volume fades over 20 s
 * once lerpAudio is cleared.
 */
using System;

[Serializable]
public class ProjectileSoundblast : UnityEngine.MonoBehaviour
{
    private bool isMine = false;
    public static bool doesExist = false;

    public float scaleTime = 0.5f;
    private float startTime;
    private float audioTime;
    private bool lerpAudio = true;

    public UnityEngine.Vector3 startScale = UnityEngine.Vector3.one;
    public UnityEngine.Vector3 endScale = UnityEngine.Vector3.one;

    private UnityEngine.Color startColor = UnityEngine.Color.white;
    private UnityEngine.Color endColor = UnityEngine.Color.clear;
    public UnityEngine.Renderer[] renderers;

    public void Awake()
    {
        // The static flag is shared by all instances and is cleared in OnDisable.
        doesExist = true;
        if (networkView.isMine)
        {
            isMine = true;
            Invoke("Kill", 26.0f);
            Invoke("FadeAudio", 5.6f);
        }
        else
            Invoke("StartEffect", 5.6f);
        startTime = UnityEngine.Time.time;
    }

    public void FadeAudio()
    {
        lerpAudio = false;
    }

    public void StartEffect()
    {
        lerpAudio = false;
        PlayerInfos.DisableInput();
        PlayerInfos.disableHud = true;
        Invoke("StopDisable", 10f);
        Invoke("EnableHud", 20f);
    }

    public void Kill()
    {
        UnityEngine.Network.Destroy(gameObject);
        UnityEngine.Network.RemoveRPCs(networkView.owner, NetX.projGroup);
    }

    public void Update()
    {
        if (lerpAudio)
            audioTime = UnityEngine.Time.time;
        // The blend factor clamps at 1, so with scaleTime 0.5 the blast reaches endScale 0.5 s
        // after Awake.
        transform.localScale = UnityEngine.Vector3.Lerp(startScale, endScale, (UnityEngine.Time.time - startTime) / scaleTime);
        audio.volume = UnityEngine.Mathf.Lerp(ambience.GetVolume(), 0, (UnityEngine.Time.time - audioTime) / 20f);
        UnityEngine.Color lerpColor = UnityEngine.Color.Lerp(startColor, endColor, (UnityEngine.Time.time - startTime) / scaleTime);
        foreach (UnityEngine.Renderer r in renderers)
            r.material.color = lerpColor;
    }

    public void StopDisable()
    {
        PlayerInfos.EnableInput();
    }

    public void EnableHud()
    {
        PlayerInfos.disableHud = false;
    }

    public void OnDisable()
    {
        // Restores input even when the blast is destroyed before StopDisable runs.
        PlayerInfos.EnableInput();
        doesExist = false;
    }

    public void Main() { }
}

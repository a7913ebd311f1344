using System;
using UnityEngine;
using Boo.Lang.Runtime;

/// <summary>
/// Tints each cloud particle between CloudColor and CloudHighlight by its height above CloudAlt,
/// and picks a render mode from the cloudQuality preference.
/// </summary>
[Serializable]
public class VolumetriccloudScript : MonoBehaviour
{
    public Color CloudColor;

    public Color CloudHighlight;

    public float offset = 0.2f;

    public float particleHeight;

    public float CloudAlt;

    public int CloudHeight = 60;

    public bool ignoreQualitySetting = false;

    public bool developerLiveUpdate = false;

    private bool useVolume = true;

    public Particle[] particles;

    public void Start()
    {
        VolumetriccloudScript VolumetriccloudScript = this;
        VolumetriccloudScript.Recalc();
    }

    public void LateUpdate()
    {
        int num;
        // Recolours every frame only while both developerLiveUpdate and useVolume are set.
        if (this.developerLiveUpdate && this.useVolume)
        {
            this.CloudAlt = this.transform.position.y - 30f;
            // Edits go to a local array and only take effect once it is assigned back to the
            // emitter.
            this.particles = this.particleEmitter.particles;
            num = 0;
            while (num < ((Array)this.particles).Length)
            {
                VolumetriccloudScript VolumetriccloudScript = this;
                Particle[] array = this.particles;
                // With CloudHeight 60 and offset 0.2, a particle at the object's own height gives
                // 30 / 60 - 0.2 = 0.3; Color.Lerp clamps the result to 0..1.
                VolumetriccloudScript.particleHeight = (array[RuntimeServices.NormalizeArrayIndex((Array)array, num)].position.y - this.CloudAlt) / (float)this.CloudHeight - this.offset;
                Particle[] array2 = this.particles;
                array2[RuntimeServices.NormalizeArrayIndex((Array)array2, num)].color = Color.Lerp(this.CloudColor, this.CloudHighlight, this.particleHeight);
                num = checked(num + 1);
            }
            this.particleEmitter.particles = this.particles;
        }
    }

    public void Recalc()
    {
        // Clearing first makes the recolour cover only the freshly emitted batch.
        this.particleEmitter.ClearParticles();
        this.CloudAlt = this.transform.position.y - 30f;
        this.particleEmitter.Emit();
        this.particles = this.particleEmitter.particles;
        int num = 0;
        while (num < ((Array)this.particles).Length)
        {
            VolumetriccloudScript VolumetriccloudScript = this;
            Particle[] array = this.particles;
            VolumetriccloudScript.particleHeight = (array[RuntimeServices.NormalizeArrayIndex((Array)array, num)].position.y - this.CloudAlt) / (float)this.CloudHeight - this.offset;
            Particle[] array2 = this.particles;
            array2[RuntimeServices.NormalizeArrayIndex((Array)array2, num)].color = Color.Lerp(this.CloudColor, this.CloudHighlight, this.particleHeight);
            num = checked(num + 1);
        }
        this.particleEmitter.particles = this.particles;
        if (this.ignoreQualitySetting)
        {
            return;
        }
        // Defaults to 1 when unset; values other than 0 and 1 leave the render mode unchanged.
        int @int = PlayerPrefs.GetInt("cloudQuality", 1);
        if (@int == 0)
        {
            RuntimeServices.SetProperty(((Component)((Component)this.particleEmitter).GetComponent(typeof(ParticleRenderer))), "particleRenderMode", ParticleRenderMode.Billboard);
        }
        else if (@int == 1)
        {
            RuntimeServices.SetProperty(((Component)((Component)this.particleEmitter).GetComponent(typeof(ParticleRenderer))), "particleRenderMode", ParticleRenderMode.SortedBillboard);
        }
    }

    public void VolumeMode(bool state)
    {
        VolumetriccloudScript VolumetriccloudScript = this;
        // Re-emits even when the state is false.
        this.useVolume = state;
        VolumetriccloudScript.Recalc();
    }
}

/*
 * Tints a cloud's particles from CloudColor at the bottom to CloudHighlight at the top. Recalc
 * re-emits and colours the particles once, then sets the renderer mode from the saved
 * "cloudQuality" preference. LateUpdate repeats the colouring every frame when developerLiveUpdate
 * and volume mode are both on.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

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
        Recalc();
    }

    public void LateUpdate()
    {
        if (this.developerLiveUpdate && this.useVolume)
        {
            // This is the same colouring as Recalc, redone every frame so that changes to colours
            // or offset show at once.
            this.CloudAlt = this.transform.position.y - 30f;
            this.particles = this.particleEmitter.particles;
            int i = 0;
            while (i < this.particles.Length)
            {
                this.particleHeight = (this.particles[RuntimeServices.NormalizeArrayIndex(this.particles, i)].position.y - this.CloudAlt) / this.CloudHeight - this.offset;
                this.particles[RuntimeServices.NormalizeArrayIndex(this.particles, i)].color = Color.Lerp(this.CloudColor, this.CloudHighlight, this.particleHeight);
                i = checked(i + 1);
            }
            this.particleEmitter.particles = this.particles;
        }
    }

    public void Recalc()
    {
        this.particleEmitter.ClearParticles();
        // Heights are measured from 30 units below the object.
        this.CloudAlt = this.transform.position.y - 30f;
        this.particleEmitter.Emit();
        this.particles = this.particleEmitter.particles;
        int i = 0;
        while (i < this.particles.Length)
        {
            // Height is the fraction of CloudHeight above CloudAlt, minus offset. With the object
            // and a particle both at y 100, this is 30/60 - 0.2 = 0.3, so the particle is 30% of
            // the way to the highlight. Color.Lerp clamps values outside 0 to 1.
            this.particleHeight = (this.particles[RuntimeServices.NormalizeArrayIndex(this.particles, i)].position.y - this.CloudAlt) / this.CloudHeight - this.offset;
            this.particles[RuntimeServices.NormalizeArrayIndex(this.particles, i)].color = Color.Lerp(this.CloudColor, this.CloudHighlight, this.particleHeight);
            i = checked(i + 1);
        }
        // The particle array is read as a copy, so assigning it back is what applies the new
        // colours.
        this.particleEmitter.particles = this.particles;
        if (this.ignoreQualitySetting)
        {
            return;
        }
        // Quality 0 uses plain billboards and 1, the default when unset, uses sorted billboards;
        // any other value leaves the renderer mode unchanged.
        int quality = PlayerPrefs.GetInt("cloudQuality", 1);
        if (quality == 0)
        {
            RuntimeServices.SetProperty(this.particleEmitter.GetComponent(typeof(ParticleRenderer)), "particleRenderMode", ParticleRenderMode.Billboard);
        }
        else if (quality == 1)
        {
            RuntimeServices.SetProperty(this.particleEmitter.GetComponent(typeof(ParticleRenderer)), "particleRenderMode", ParticleRenderMode.SortedBillboard);
        }
    }

    public void VolumeMode(bool state)
    {
        // Only the live updates in LateUpdate depend on useVolume; Recalc colours the particles
        // either way.
        this.useVolume = state;
        Recalc();
    }
}

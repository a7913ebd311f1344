/*
 * Stages a blast effect that temporarily takes over scene lighting. Start hides the visuals,
 * copies the original sun, fog, ambient and sky values from GameSetup, and forces fog on at zero
 * density. One second later SetStart caches materials, arms colliderDamage, shows everything and
 * starts Update's timeline. In that timeline the scene darkens during the first 0.5 s, holds, then
 * blends back between 3 s and 3.4 s. Disablers restores fog and ambient 3.3 s after SetStart, just
 * before the object is destroyed at 3.4 s. Update does nothing until SetStart, because the
 * materials it touches are only cached there.
 */
using System;
using UnityScript.Lang;

[Serializable]
public class SeventhSwell : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform rings;
    public UnityEngine.Transform pillar;
    public UnityEngine.Light lightObj;

    public UnityEngine.Light sunObject;
    /// <summary>
    /// This is the sun intensity that Update blends away from and back to.
    /// </summary>
    private float sunInt;
    public UnityEngine.Material renderMat;
    private float origiFog;
    private UnityEngine.Color fogColor;
    private UnityEngine.Color ambientColor;
    private float fogDense;
    private bool fogOn;
    private UnityEngine.Color origiSky;

    public float playerSpawner = -1;

    public float iSpeed;
    public float pillarSpeed;

    private colliderDamage damage;
    private UnityEngine.Component[] ringRenderers;
    private float mTime = 0f;
    private float pillarTime = 0f;
    public UnityEngine.Renderer pillarObject;
    public UnityEngine.Renderer pillarGlow;
    public UnityEngine.Renderer sphereObject;
    public UnityEngine.ParticleEmitter flares;
    private bool startMain = false;
    private UnityEngine.Material sphereMat;
    private UnityEngine.Color sphereStart;
    private UnityEngine.Material pillarMat;
    private UnityEngine.Color pillarStart;
    private UnityEngine.Material glowMat;
    private UnityEngine.Color glowStart;
    private float startTime;
    private float actualStart;

    public void Start()
    {
        // Gives a one-second window with the visuals hidden before the timeline starts.
        Invoke("SetStart", 1f);
        actualStart = UnityEngine.Time.time;
        flares.emit = true;
        ringRenderers = rings.GetComponentsInChildren(typeof(UnityEngine.Renderer));
        lightObj.intensity = 0f;
        rings.animation.playAutomatically = false;
        pillar.animation.playAutomatically = false;
        pillarObject.enabled = false;
        pillarGlow.enabled = false;
        sphereObject.enabled = false;
        foreach (UnityEngine.Renderer r in ringRenderers)
            r.enabled = false;

        sunObject = GameSetup.sunObject;
        sunInt = GameSetup.sunInt;

        renderMat = UnityEngine.RenderSettings.skybox;
        origiSky = GameSetup.origiSky;
        origiFog = GameSetup.fogDense;
        fogColor = GameSetup.fogColor;
        ambientColor = GameSetup.ambientColor;
        fogOn = GameSetup.fogOn;

        // Density 0 makes the forced fog invisible until Update starts blending it.
        UnityEngine.RenderSettings.fogDensity = 0f;
        UnityEngine.RenderSettings.fog = true;
        UnityEngine.RenderSettings.fogColor = UnityEngine.Color.black;
    }

    public void SetStart()
    {
        UnityEngine.Object.Destroy(gameObject, 3.4f);
        // Runs 0.1 s before destruction, so the saved settings are restored while the object still
        // exists.
        Invoke("Disablers", 3.3f);
        // Renderer.material gives these renderers their own material copies, so the colour fades
        // leave other objects unchanged.
        pillarMat = pillarObject.material;
        glowMat = pillarGlow.material;
        sphereMat = sphereObject.material;

        pillarStart = pillarMat.color;
        glowStart = glowMat.color;
        sphereStart = sphereMat.color;

        startTime = UnityEngine.Time.time;

        // A colliderDamage component must sit on the same object, or the next line fails.
        damage = (colliderDamage)GetComponent(typeof(colliderDamage));
        damage.playerSpawner = playerSpawner;
        startMain = true;
        rings.animation.Play();
        pillar.animation.Play();
        pillarObject.enabled = true;
        pillarGlow.enabled = true;
        sphereObject.enabled = true;
        foreach (UnityEngine.Renderer r in ringRenderers)
            r.enabled = true;
    }

    public void Update()
    {
        if (!startMain)
            return;
        mTime += UnityEngine.Time.deltaTime * iSpeed;
        pillarTime += UnityEngine.Time.deltaTime * pillarSpeed;

        // Repeat wraps the scroll into 0 to 1; for example, a pillarTime of 2.3 gives 0.3.
        pillarMat.SetFloat("_Offset", UnityEngine.Mathf.Repeat(pillarTime, 1f));
        sphereMat.SetFloat("_Offset", UnityEngine.Mathf.Repeat(pillarTime, 1f));

        // This value is negative until 3 s and clamps to 0, then reaches 1 at 3.4 s; at 3.2 s it
        // is 0.5.
        float timePassed = (UnityEngine.Time.time - startTime - 3) / 0.4f;
        float absoluteTime = UnityEngine.Time.time - startTime;

        pillarMat.color = UnityEngine.Color.Lerp(pillarStart, UnityEngine.Color.clear, timePassed);
        glowMat.color = UnityEngine.Color.Lerp(glowStart, UnityEngine.Color.clear, timePassed);

        if ((UnityEngine.Time.time - startTime) > 0.5f)
        {
            // After 0.5 s everything holds the darkened values until timePassed rises above 0 at 3
            // s.
            UnityEngine.RenderSettings.fogDensity = UnityEngine.Mathf.Lerp(0.0003f, origiFog, timePassed);
            UnityEngine.RenderSettings.skybox.SetColor("_Tint", UnityEngine.Color.Lerp(UnityEngine.Color.black, origiSky, timePassed));
            UnityEngine.RenderSettings.fogColor = UnityEngine.Color.Lerp(UnityEngine.Color.black, fogColor, timePassed);
            UnityEngine.RenderSettings.ambientLight = UnityEngine.Color.Lerp(UnityEngine.Color.gray, ambientColor, timePassed);
            lightObj.intensity = UnityEngine.Mathf.Lerp(8f, 0f, timePassed);
            sunObject.intensity = UnityEngine.Mathf.Lerp(0f, sunInt, timePassed);
            sphereMat.color = UnityEngine.Color.Lerp(sphereStart, UnityEngine.Color.clear, timePassed);
            flares.emit = false;
        }
        else
        {
            // The ×2 factors finish within 0.5 s. The fog density uses absoluteTime unscaled, so
            // at 0.5 s it is only halfway between origiFog and 0.0003.
            sunObject.intensity = UnityEngine.Mathf.Lerp(sunInt, 0f, absoluteTime * 2);
            UnityEngine.RenderSettings.fogDensity = UnityEngine.Mathf.Lerp(origiFog, 0.0003f, absoluteTime);
            UnityEngine.RenderSettings.fogColor = UnityEngine.Color.Lerp(fogColor, UnityEngine.Color.black, absoluteTime * 2);
            UnityEngine.RenderSettings.ambientLight = UnityEngine.Color.Lerp(ambientColor, UnityEngine.Color.gray, absoluteTime * 2);
            lightObj.intensity = UnityEngine.Mathf.Lerp(0f, 8f, absoluteTime * 2);
            // The ×3 factor fades the sphere in within about 0.33 s.
            sphereMat.color = UnityEngine.Color.Lerp(UnityEngine.Color.clear, sphereStart, absoluteTime * 3);
            UnityEngine.RenderSettings.skybox.SetColor("_Tint", UnityEngine.Color.Lerp(origiSky, UnityEngine.Color.black, absoluteTime * 2));
            flares.emit = true;
        }

        foreach (UnityEngine.Renderer r in ringRenderers)
            r.material.SetFloat("_Offset", UnityEngine.Mathf.Repeat(mTime, 1.0f));
    }

    public void Disablers()
    {
        // Puts fog on/off, ambient light and fog density back to the values saved in Start.
        UnityEngine.RenderSettings.fog = fogOn;
        UnityEngine.RenderSettings.ambientLight = ambientColor;
        UnityEngine.RenderSettings.fogDensity = origiFog;
        UnityEngine.Network.RemoveRPCs(networkView.owner, NetX.projGroup);
    }

    public void Main() { }
}

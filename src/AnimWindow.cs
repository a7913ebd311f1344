/*
 * Animates a GUI label or box that grows toward `size` while expanding and shrinks toward zero
 * while collapsing, fading its background out when it gets very small. Expand, Collapse and Toggle
 * set the direction, and Draw advances one step each time it runs inside an OnGUI pass.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[global::System.Serializable]
public class AnimWindow : MonoBehaviour
{
    public float inTime = 0.5f;

    public float outTime = 0.5f;

    public Vector2 position = new Vector2(0, 0);

    public Vector2 size = new Vector2(10, 10);

    public GUISkin skin;

    public GUIContent content;

    public AudioSource audioEmitter;

    public AudioClip windowExpandClip;

    public AudioClip windowCollapseClip;

    public bool makeNoise = false;

    private bool hasExpanded = false;

    private bool hasCollapsed = false;

    /// <summary>
    /// Read from GUI.backgroundColor in Awake; currentColor starts all zero, so a window fades in
    /// from clear.
    /// </summary>
    private Color desiredColor;

    private Color currentColor;

    private Vector2 currentSize;

    private Vector2 currentPos;

    private bool isExpanding = false;

    private bool isBox = false;

    public virtual void Awake()
    {
        desiredColor = GUI.backgroundColor;
        // Size starts full while isExpanding is false, so without Expand the first Draw calls
        // shrink and fade the window.
        currentSize = size;
        currentPos = position;
    }

    public virtual void Draw()
    {
        // Skin and colour are restored at the end so GUI code drawn afterwards keeps its own
        // settings.
        GUISkin initSkin = GUI.skin;
        Color initColor = GUI.backgroundColor;
        GUI.skin = skin;
        if (isExpanding)
        {
            // The blend factor is deltaTime / inTime per call, e.g. 0.016 / 0.5 = 0.032 at 60 fps.
            currentSize = MathS.Vector2Lerp(currentSize, size, Time.deltaTime / inTime);
        }
        else
        {
            currentSize = MathS.Vector2Lerp(currentSize, Vector2.zero, Time.deltaTime / outTime);
        }

        // Either side under 12 pixels counts as nearly closed; the colour step is a fixed 0.1 per
        // call, not scaled by frame time.
        if ((currentSize.x < 12) || (currentSize.y < 12))
        {
            currentColor = MathS.ColorLerp(currentColor, Color.clear, 0.1f);
        }
        else
        {
            currentColor = MathS.ColorLerp(currentColor, desiredColor, 0.1f);
        }

        GUI.backgroundColor = currentColor;
        // Position is copied as is every call, so moving a window is not animated.
        currentPos = position;
        Rect winRect = new Rect(currentPos.x, currentPos.y, currentSize.x, currentSize.y);
        if (isBox)
        {
            GUI.Box(winRect, content);
        }
        else
        {
            GUI.Label(winRect, content);
        }

        GUI.skin = initSkin;
        GUI.backgroundColor = initColor;
    }

    public virtual void Image(Texture image)
    {
        isBox = false;
        content = new GUIContent(image);
    }

    public virtual void Text(string text)
    {
        isBox = false;
        content = new GUIContent(text);
    }

    public virtual void BoxText(string text)
    {
        isBox = true;
        content = new GUIContent(text);
    }

    public virtual void Expand()
    {
        isExpanding = true;
        // hasExpanded limits the sound to the first Expand after a Collapse.
        if (!hasExpanded && makeNoise && audioEmitter != null && windowExpandClip != null)
        {
            audioEmitter.PlayOneShot(windowExpandClip);
        }

        hasExpanded = true;
        hasCollapsed = false;
    }

    public virtual void Collapse()
    {
        isExpanding = false;
        if (!hasCollapsed && audioEmitter != null && makeNoise && windowCollapseClip != null)
        {
            audioEmitter.PlayOneShot(windowCollapseClip);
        }

        hasExpanded = false;
        hasCollapsed = true;
    }

    public virtual void Toggle()
    {
        // Toggle changes neither flag, so Expand, Toggle, Expand plays the expand clip once.
        isExpanding = !isExpanding;
    }

    public virtual void Main()
    {
    }
}

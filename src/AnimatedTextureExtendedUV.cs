/*
 * Each frame picks a sprite-sheet cell from elapsed time, then offsets and scales the material's
 * main texture so only that cell shows.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[global::System.Serializable]
public class AnimatedTextureExtendedUV : MonoBehaviour
{
    public int colCount = 4;

    public int rowCount = 4;

    public int rowNumber = 0;

    public int colNumber = 0;

    public int totalCells = 4;

    public int fps = 10;

    public Vector2 offset;

    public virtual void Update()
    {
        SetSpriteAnimation(colCount, rowCount, rowNumber, colNumber, totalCells, fps);
    }

    public virtual void SetSpriteAnimation(int colCount, int rowCount, int rowNumber, int colNumber, int totalCells, int fps)
    {
        // Zero totalCells or colCount makes the integer modulo throw.
        int index = checked((int) (Time.time * fps));
        index %= totalCells;
        Vector2 size = new Vector2(1f / colCount, 1f / rowCount);
        int uIndex = index % colCount;
        int vIndex = index / colCount;
        // Example: a 4x4 grid at fps 10 and time 2.35 gives index 23 % 4 = 3, so the offset is
        // (0.75, 0.75). V is flipped so that rows count down from the top.
        offset = new Vector2(checked(uIndex + colNumber) * size.x, 1 - size.y - checked(vIndex + rowNumber) * size.y);
        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }

    public virtual void Main()
    {
    }
}

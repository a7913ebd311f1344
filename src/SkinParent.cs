/*
 * Holds the parent skinned mesh, its bones and root; SkinParenter matches child bones to these by
 * index. Autopopulate copies the bones from the mesh.
 */
using Boo.Lang.Runtime;
using UnityEngine;

[global::System.Serializable]
public class SkinParent : MonoBehaviour
{
    public Transform[] bones;

    public SkinnedMeshRenderer mesh;

    public Transform objRoot;

    [ContextMenu("Autopopulate")]
    public virtual void Autofill()
    {
        if (mesh)
        {
            bones = mesh.bones;
        }
        else
        {
            Debug.LogError("skinnedmeshrenderer isn\'t set");
        }
    }

    public virtual void Main()
    {
    }
}

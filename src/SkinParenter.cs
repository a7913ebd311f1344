/*
 * Binds child skinned meshes to a parent skeleton. On Awake, each child's bones are reparented
 * under the parent bones with the same index, so they follow the parent's animation. DeParentChild
 * undoes this for one child and drops it from the list.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[global::System.Serializable]
public class SkinParenter : MonoBehaviour
{
    public SkinParent parentM;

    public SkinChild[] children;

    public virtual void Awake()
    {
        global::SkinChild vchild;
        int num = 0;
        SkinChild[] array = children;
        int length = array.Length;
        while (num < length)
        {
            vchild = array[num];
            // Every child root moves to the parent root first, including children later skipped
            // for a bone count mismatch.
            vchild.objRoot.position = parentM.objRoot.position;
            num++;
        }

        int num2 = 0;
        SkinChild[] array2 = children;
        int length2 = array2.Length;
        while (num2 < length2)
        {
            vchild = array2[num2];
            // A mismatch logs an error and skips only this child; the others are still bound.
            if (parentM.bones.Length != vchild.bones.Length)
            {
                Debug.LogError("Bone arrays for child and parent do not match. Aborting parenting operation");
            }
            else
            {
                for (int i2 = 0; i2 < parentM.bones.Length; i2 = checked(i2 + 1))
                {
                    vchild.bones[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(vchild.bones, i2)].parent = parentM.bones[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(parentM.bones, i2)];
                }

                // The child's mesh goes under the parent mesh's parent and sits at its local
                // origin.
                vchild.mesh.transform.parent = parentM.mesh.transform.parent;
                vchild.mesh.transform.localPosition = Vector3.zero;
            }

            num2++;
        }
    }

    public virtual void DeParentChild(global::SkinChild dChild)
    {
        bool isListed = false;
        global::SkinChild vchild;
        int i;
        int num = 0;
        SkinChild[] array = children;
        int length = array.Length;
        while (true)
        {
            if (num >= length)
            {
                break;
            }

            vchild = array[num];
            if (dChild == vchild)
            {
                isListed = true;
                break;
            }

            num++;
        }

        // A child that is not in the list is left untouched.
        if (!isListed)
        {
            return;
        }

        dChild.objRoot.parent = null;

        int tfindex = 0;
        Transform[] array3 = dChild.bones;
        int length3 = array3.Length;
        while (tfindex < length3)
        {
            Transform tf = array3[tfindex];
            // Every bone goes back directly under the child's root, whatever its earlier
            // hierarchy.
            tf.parent = dChild.objRoot;
            tfindex++;
        }

        // Assumes dChild appears once in children, e.g. removing B from [A, B, C] gives [A, C].
        SkinChild[] newChildArray = new SkinChild[checked(children.Length - 1)];
        int kept = 0;
        for (i = 0; i < children.Length; i = checked(i + 1))
        {
            if (children[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(children, i)] != dChild)
            {
                newChildArray[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(newChildArray, kept)] = children[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(children, i)];
                kept = checked(kept + 1);
            }
        }

        children = newChildArray;
    }

    public virtual void Main()
    {
    }
}

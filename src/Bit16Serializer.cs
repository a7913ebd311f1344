/*
 * Packs an int array into a string, one UTF-16 character per element, and unpacks it by reading
 * each character's code.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[global::System.Serializable]
public class Bit16Serializer : MonoBehaviour
{
    public static string Serialize(int[] intArray)
    {
        string reconstruct = string.Empty;
        char toAdd = default(char);
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(intArray); i = checked(i + 1))
        {
            // Values above 65535 are clamped, and the clamp is written back into the caller's
            // array. A negative value makes Convert.ToChar throw.
            if (intArray[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(intArray, i)] > 65535)
            {
                intArray[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(intArray, i)] = 65535;
            }

            toAdd = Convert.ToChar(intArray[Boo.Lang.Runtime.RuntimeServices.NormalizeArrayIndex(intArray, i)]);
            reconstruct = Boo.Lang.Runtime.RuntimeServices.op_Addition(reconstruct, toAdd);
        }

        return reconstruct;
    }

    public static int[] UnSerialize(string arrayString)
    {
        UnityScript.Lang.Array newlist = (new UnityScript.Lang.Array());
        int toAdd = default(int);
        for (int i = 0; i < UnityScript.Lang.Extensions.get_length(arrayString); i = checked(i + 1))
        {
            // Round trip: [65, 70000] becomes "A" plus U+FFFF, then [65, 65535]. An empty string
            // gives an empty array.
            toAdd = Convert.ToInt32(arrayString[i]);
            newlist.Push(toAdd);
        }

        return (int[])newlist.ToBuiltin(typeof(int));
    }

    public virtual void Main()
    {
    }
}

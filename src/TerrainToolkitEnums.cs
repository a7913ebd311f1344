/*
 * Declares an empty MonoBehaviour that holds no fields or behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class TerrainToolkitEnums : MonoBehaviour
{
}

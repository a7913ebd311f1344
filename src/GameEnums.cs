/*
 * Declares serializable enumerations; none sets explicit values, so each member's underlying
 * number is its zero-based declaration position.
 */
using System;
[System.Serializable]
public enum Ease
{
lerp,
sinerp,
berp,
cube,
}
[System.Serializable]
public enum FeatureType
{
Mountains,
Hills,
Plateaus,
}
[System.Serializable]
public enum TexArray
{
hudQuarter,
hudCenter,
hudBoost,
traparSide,
traparCenter,
waterTrail,
}
[System.Serializable]
public enum shoulder
{
left,
right,
empty,
special,
}
[System.Serializable]
public enum vehicle
{
enclosed,
open,
exited,
}

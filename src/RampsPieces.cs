/*
 * Inspector-serializable data in which a named Level lists Objectives, each pairing a ramp with
 * associated objects that carry a DisableOnNext flag.
 */
using UnityEngine;

[System.Serializable]
public class AssociatedObject
{
    public bool DisableOnNext;
    public GameObject AObject;
}

[System.Serializable]
public class Objective
{
    public GameObject Ramp;
    public AssociatedObject[] AsociatedObjects;
}

[System.Serializable]
public class Level
{
    public string Name;
    public Objective[] All;
}

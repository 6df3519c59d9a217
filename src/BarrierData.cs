using UnityEngine;

/// <summary>
/// An obstacle prefab and its offset from the lane it is placed on.
/// </summary>
[System.Serializable]
public class BarrierData
{
    public GameObject pref;
    public Vector2 offset;
}

using UnityEngine;

/// <summary>
/// A board slot. Shuffle's lists compare slots by reference, so each tile keeps its own instance.
/// </summary>
[System.Serializable]
public class Vector3i
{
    public float x;
    public float y;
    public float z;

    public Vector3i(Vector3 vector)
    {
        x = vector.x;
        y = vector.y;
        z = vector.z;
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }
}

using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using RALSADEX;
using UnityEngine;

/// <summary>
/// The project's extension methods.
/// </summary>
public static class UtilExtensionMethods
{
    /// <summary>
    /// Each component's absolute value.
    /// </summary>
    public static Vector3 Abs(this Vector3 v)
    {
        return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
    }

    /// <summary>
    /// Write the value little-endian into bytes at offset (4 bytes).
    /// </summary>
    public static void CopyToBytes(this int i, byte[] bytes, int offset)
    {
        BinaryPrimitives.WriteInt32LittleEndian(bytes.AsSpan(offset), i);
    }

    /// <summary>
    /// Write the value little-endian into bytes at offset (4 bytes).
    /// </summary>
    public static void CopyToBytes(this float f, byte[] bytes, int offset)
    {
        BinaryPrimitives.WriteSingleLittleEndian(bytes.AsSpan(offset), f);
    }

    /// <summary>
    /// Write x, y into bytes at offset (8 bytes).
    /// </summary>
    public static void CopyToBytes(this Vector2 v, byte[] bytes, int offset)
    {
        v.x.CopyToBytes(bytes, offset);
        v.y.CopyToBytes(bytes, offset + 4);
    }

    /// <summary>
    /// Write x, y, z into bytes at offset (12 bytes).
    /// </summary>
    public static void CopyToBytes(this Vector3 v, byte[] bytes, int offset)
    {
        v.x.CopyToBytes(bytes, offset);
        v.y.CopyToBytes(bytes, offset + 4);
        v.z.CopyToBytes(bytes, offset + 8);
    }

    /// <summary>
    /// Write x, y, z, w into bytes at offset (16 bytes).
    /// </summary>
    public static void CopyToBytes(this Quaternion q, byte[] bytes, int offset)
    {
        q.x.CopyToBytes(bytes, offset);
        q.y.CopyToBytes(bytes, offset + 4);
        q.z.CopyToBytes(bytes, offset + 8);
        q.w.CopyToBytes(bytes, offset + 12);
    }

    /// <summary>
    /// Returns the nearest descendant with this name, or null.
    /// </summary>
    public static Transform FindDeepChild(this Transform parent, string name)
    {
        Queue<Transform> queue = new Queue<Transform>();
        queue.Enqueue(parent);
        while (queue.Count > 0)
        {
            foreach (Transform child in queue.Dequeue())
            {
                if (child.name == name)
                {
                    return child;
                }
                queue.Enqueue(child);
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the cached object that the collider belongs to: its own GameObject's or its nearest
    /// cached parent's.
    /// </summary>
    public static bool GetCachedObject(this Collider collider, out CachedObjectBase cachedObject)
    {
        for (Transform t = collider.transform; t != null; t = t.parent)
        {
            cachedObject = SimulationManager.Instance.sceneRoot.GetCachedObject(t.gameObject, out bool exists);
            if (exists)
            {
                return true;
            }
        }
        cachedObject = null;
        return false;
    }

    /// <summary>
    /// Returns the component of this type, adding one if there is none.
    /// </summary>
    public static T GetOrAddComponent<T>(this GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        return component != null ? component : go.AddComponent<T>();
    }

    /// <summary>
    /// The summed area of the mesh's triangles.
    /// </summary>
    public static float GetSurfaceArea(this Mesh mesh)
    {
        Vector3[] vertices = mesh.vertices;
        int[] triangles = mesh.triangles;
        float area = 0;
        for (int i = 0; i + 2 < triangles.Length; i += 3)
        {
            area += Vector3.Cross(vertices[triangles[i + 1]] - vertices[triangles[i]], vertices[triangles[i + 2]] - vertices[triangles[i]]).magnitude / 2;
        }
        return area;
    }

    /// <summary>
    /// Rotate by an angle in degrees about a local axis.
    /// </summary>
    public static void RotateBy(this Transform t, Utils.Axis axis, float angle)
    {
        t.RotateBy(axis, angle, false);
    }

    /// <summary>
    /// Rotate by an angle in degrees about a world or local axis.
    /// </summary>
    public static void RotateBy(this Transform t, Utils.Axis axis, float angle, bool isWorld)
    {
        t.Rotate(Utils.Axes[axis], angle, isWorld ? Space.World : Space.Self);
    }

    /// <summary>
    /// Multiply the local scale by a factor on each axis.
    /// </summary>
    public static void ScaleBy(this Transform t, Vector3 scaleFactor)
    {
        t.localScale = Vector3.Scale(t.localScale, scaleFactor);
    }
}

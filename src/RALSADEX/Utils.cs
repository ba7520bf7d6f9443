using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Shared enums, constants and mesh builders.
/// </summary>
public static class Utils
{
    /// <summary>
    /// A rotation axis: pitch is about x, yaw about y and roll about z.
    /// </summary>
    public enum Axis
    {
        pitch,
        yaw,
        roll
    }

    /// <summary>
    /// How a NavMesh obstacle carves: always, only while it stands still, or not at all.
    /// </summary>
    public enum CarveType
    {
        all,
        stationary,
        none
    }

    /// <summary>
    /// The shape of a NavMesh obstacle.
    /// </summary>
    public enum CarveShape
    {
        box,
        capsule
    }

    /// <summary>
    /// The points of an object's bounds, as indices of CachedObjectBase.boundsPositions.
    /// </summary>
    public enum PositionInBounds
    {
        top_backward_right,
        top_backward_left,
        bottom_forward_right,
        bottom_forward_left,
        bottom_backward_right,
        bottom_backward_left,
        centroid
    }

    /// <summary>
    /// The direction of each axis.
    /// </summary>
    public static readonly Dictionary<Axis, Vector3> Axes = new Dictionary<Axis, Vector3>
    {
        {Axis.pitch, Vector3.right},
        {Axis.yaw, Vector3.up},
        {Axis.roll, Vector3.forward}
    };

    /// <summary>
    /// One cached WaitForEndOfFrame for every coroutine.
    /// </summary>
    public static readonly WaitForEndOfFrame eof = new WaitForEndOfFrame();

    /// <summary>
    /// Make the object a NavMesh obstacle the size of its bounds times scale.
    /// </summary>
    public static void AddNavMeshObstacle(GameObject go, CarveType carveType, float scale, CarveShape shape)
    {
        NavMeshObstacle obstacle = go.GetOrAddComponent<NavMeshObstacle>();
        // The world bounds of the renderers, or of the colliders when nothing is rendered.
        List<Bounds> parts = new List<Bounds>();
        foreach (Renderer r in go.GetComponentsInChildren<Renderer>()) parts.Add(r.bounds);
        if (parts.Count == 0)
        {
            foreach (Collider c in go.GetComponentsInChildren<Collider>()) parts.Add(c.bounds);
        }
        Bounds bounds = parts.Count > 0 ? parts[0] : new Bounds(go.transform.position, Vector3.zero);
        foreach (Bounds b in parts) bounds.Encapsulate(b);
        // The obstacle's centre and size are in the object's local space.
        Vector3 lossyScale = go.transform.lossyScale;
        Vector3 size = new Vector3(bounds.size.x / lossyScale.x, bounds.size.y / lossyScale.y, bounds.size.z / lossyScale.z) * scale;
        obstacle.center = go.transform.InverseTransformPoint(bounds.center);
        obstacle.shape = shape == CarveShape.box ? NavMeshObstacleShape.Box : NavMeshObstacleShape.Capsule;
        obstacle.size = size;
        obstacle.radius = Mathf.Max(size.x, size.z) / 2;
        obstacle.height = size.y;
        obstacle.carving = carveType != CarveType.none;
        obstacle.carveOnlyStationary = carveType == CarveType.stationary;
    }

    /// <summary>
    /// A flat plane facing up, from offset to offset + (width, 0, length).
    /// </summary>
    public static Mesh GetPlane(int width, int length, Vector3 offset)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new[]
        {
            offset,
            offset + new Vector3(0, 0, length),
            offset + new Vector3(width, 0, length),
            offset + new Vector3(width, 0, 0)
        };
        mesh.uv = new[] { Vector2.zero, new Vector2(0, 1), Vector2.one, new Vector2(1, 0) };
        mesh.triangles = new[] { 0, 1, 2, 0, 2, 3 };
        mesh.RecalculateNormals();
        return mesh;
    }

    /// <summary>
    /// A quad facing -z from four vertices: bottom left, bottom right, top left, top right.
    /// </summary>
    public static Mesh GetQuad(Vector3[] vertices)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.uv = new[] { Vector2.zero, new Vector2(1, 0), new Vector2(0, 1), Vector2.one };
        mesh.triangles = new[] { 0, 3, 1, 3, 0, 2 };
        mesh.RecalculateNormals();
        return mesh;
    }
}

// Stands in for the engine: navigation, where a path is straight unless a carving obstacle stands in the way.
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }
    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }

    public class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Box;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 1f;
        public bool carving { get; set; }
        public bool carveOnlyStationary { get; set; } = true;

        internal void WorldBox(out Vector3 lo, out Vector3 hi)
        {
            // A capsule obstacle is cut here as a box of its diameter and height, whereas Unity
            // carves it as a cylinder.
            var s = shape == NavMeshObstacleShape.Box ? size : new Vector3(2f * radius, height, 2f * radius);
            Physics.Box(transform.position, transform.rotation, transform.lossyScale, center, s, out lo, out hi);
        }
    }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = Array.Empty<Vector3>();
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        private const float Clearance = 0.1f;

        // Obstacles cut the ground plane, so only x and z count.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // areaMask is ignored here, whereas Unity keeps the path to the given areas.
            var d = targetPosition - sourcePosition;
            float stop = 1f;
            foreach (var o in Object.FindObjectsOfType<NavMeshObstacle>())
            {
                // carveOnlyStationary is not checked, so a moving carving obstacle still blocks
                // the path, whereas Unity then carves only while the obstacle stands still.
                if (!o.isActiveAndEnabled || !o.carving) continue;
                o.WorldBox(out var lo, out var hi);
                if (sourcePosition.x > lo.x && sourcePosition.x < hi.x && sourcePosition.z > lo.z && sourcePosition.z < hi.z)
                {
                    path.corners = Array.Empty<Vector3>();
                    path.status = NavMeshPathStatus.PathInvalid;
                    return false;
                }
                float tin = 0f, tout = 1f;
                foreach (int i in new[] { 0, 2 })
                {
                    if (Mathf.Abs(d[i]) < 1e-9f)
                    {
                        if (sourcePosition[i] <= lo[i] || sourcePosition[i] >= hi[i]) tin = 2f;
                        continue;
                    }
                    float t1 = (lo[i] - sourcePosition[i]) / d[i], t2 = (hi[i] - sourcePosition[i]) / d[i];
                    tin = Mathf.Max(tin, Mathf.Min(t1, t2));
                    tout = Mathf.Min(tout, Mathf.Max(t1, t2));
                }
                if (tin < tout && tin < stop) stop = tin;
            }
            if (stop >= 1f)
            {
                path.corners = new[] { sourcePosition, targetPosition };
                path.status = NavMeshPathStatus.PathComplete;
                return true;
            }
            float length = new Vector3(d.x, 0f, d.z).magnitude;
            path.corners = new[] { sourcePosition, sourcePosition + d * Mathf.Max(0f, stop - Clearance / Mathf.Max(length, 1e-6f)) };
            path.status = NavMeshPathStatus.PathPartial;
            return true;
        }
    }
}

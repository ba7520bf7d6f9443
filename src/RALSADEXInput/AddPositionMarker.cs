using System;
using System.Collections.Generic;
using UnityEngine;
using RALSADEX.NonPhysics;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Add a position marker in the scene.
    /// </summary>
    public class AddPositionMarker : PositionMarkerCommand
    {
        // The position of the marker.
        public Vector3 position;
        // The type of shape.
        public enum Shape
        {
            // Cube
            cube,
            // Sphere
            sphere,
            // Circle
            circle,
            // Square
            square
        }
        // The types of shape that contain sprites.
        private static readonly HashSet<Shape> Sprites = new HashSet<Shape>
        {
            Shape.circle,
            Shape.square
        };

        // The of scale of the marker.
        public float scale = 0.05f;
        // The color of the marker.
        public Color color = Color.red;
        // The shape of the position marker.
        public Shape shape = Shape.sphere;

        /// <summary>
        /// Prefabs for the possible marker shapes.
        /// </summary>
        private static readonly Dictionary<Shape, GameObject> prefabs = new Dictionary<Shape, GameObject>()
        {
            {Shape.sphere, Resources.Load<GameObject>("position_markers/sphere")},
            {Shape.cube, Resources.Load<GameObject>("position_markers/cube")},
            {Shape.circle, Resources.Load<GameObject>("position_markers/circle")},
            {Shape.square, Resources.Load<GameObject>("position_markers/square")}
        };

        /// <summary>
        /// Builds a marker from the prefab for the chosen shape, colors it, places it and registers
        /// it under the next free index.
        /// </summary>
        public override void Do()
        {
            var marker = UnityEngine.Object.Instantiate(prefabs[shape]);
            // Scale is uniform, so a scale of 0.05 gives a marker 0.05 on every axis.
            marker.transform.localScale = new Vector3(scale, scale, scale);
            // Circle and square prefabs draw with a SpriteRenderer on a child, so the color goes
            // there; cube and sphere use the root MeshRenderer.
            if (Sprites.Contains(shape))
            {
                var sr = marker.GetComponentInChildren<SpriteRenderer>();
                sr.color = color;
            }
            else
            {
                var mr = marker.GetComponent<MeshRenderer>();
                // Reading .material gives this marker its own material instance, so other markers
                // from the same prefab keep their color.
                mr.material.SetColor("_Color", color);
            }
            marker.transform.position = position;

            // The current count becomes the new marker's key, so the first marker is
            // "position_marker_0", the next "position_marker_1".
            var count = NonPhysicsObject<RALSADEX.NonPhysics.PositionMarker, Transform>.Count;
            marker.name = "position_marker_" + count;
            // Must use the same count as the name, so the key and the object name stay in step.
            NonPhysicsObject<RALSADEX.NonPhysics.PositionMarker, Transform>.Add(count, marker.transform);
            isDone = true;
        }
    }
}

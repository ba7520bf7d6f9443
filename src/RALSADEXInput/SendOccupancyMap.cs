using System.Collections.Generic;
using System.Linq;
using FBOutput;
using FlatBuffers;
using NaughtyAttributes;
using NetMQ;
using RALSADEX;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace RALSADEXInput
{
    /// <summary>
    /// Send an occupancy map.
    /// </summary>
    public class SendOccupancyMap : SendDataCommand<SendOccupancyMap>
    {
        /// <summary>
        /// Cell values written into map.
        /// </summary>
        private const byte FREE = 0;
        private const byte OCCUPIED = 1;
        private const byte OUT_OF_BOUNDS = 2;
        private const byte ISOLATED = 3;

        /// <summary>The side length of each cell in meters.</summary>
        [Tooltip("The side length of each cell in meters.")]
        public float cell_size = 0.5f;

        /// <summary>
        /// The height (y) of the raycast that will be used to determine occupancy.
        /// This should be set to something above the objects in the scene (for example, the height of the avatar).
        /// </summary>
        [Tooltip("The height (y) of the raycast that will be used to determine occupancy. " +
                      "This should be set to something above the objects in the scene (for example, the height of the avatar).")]
        public float raycast_y = 2.5f;

        /// <summary>
        /// If an object is overlapping with these objects, it won't be considered occupying.
        /// This can be useful for example to ignore a floor or static robot.
        /// </summary>
        [Tooltip("If an object is overlapping with these objects, it won't be considered occupying. " +
                 "This can be useful for example to ignore a floor or static robot.")]
        public int[] ignore_objects = new int[0];

        /// <summary>Length and width of the map.</summary>
        private readonly int[] shape = new int[2];

        /// <summary>
        /// The occupancy map.
        /// Map values: 0 = free, 1 = occupied, 2 = out of bounds, 3 = isolated (ignore).
        /// </summary>
        private byte[] map = new byte[0];

        /// <summary>Neighbor indices (x = -1 though 1, y = -1 though 1) for each point in the grid.</summary>
        private int[][] neighbors = new int[0][];

        /// <summary>Cell raycast positions.</summary>
        private Vector3[] raycastPositions = new Vector3[0];

        /// <summary>Cell overlap positions. Second dimension = top and bottoms of capsule overlaps.</summary>
        private Vector3[,] overlapPositions = new Vector3[0, 2];

        /// <summary>The radius of each capsule overlap.</summary>
        private float overlapRadius;

        /// <summary>All of the objects that are currently overlapping with the current cell.</summary>
        private readonly Collider[] overlapColliders = new Collider[1000];

        /// <summary>Used by the floodfill pathfinder algorithm.</summary>
        private bool[] traversed = new bool[0];

        /// <summary>An array of falses, used to reset `traversed` each frame.</summary>
        private bool[] falses = new bool[0];

        /// <summary>The x, y coordinates in the grid.</summary>
        private Vector2Int[] points = new Vector2Int[0];

        /// <summary>The world position of each grid point as a flattened float array. Every 2 values = x and z.</summary>
        private float[] positions = new float[0];

		/// <summary>Set the grid size.</summary>
		protected override void Subscribe()
		{
            // Get the overall bounds of the scene.
            var xMin = float.PositiveInfinity;
            // The grid covers the union of all environment bounds on x and z.
            var xMax = float.NegativeInfinity;
            var zMin = float.PositiveInfinity;
            var zMax = float.NegativeInfinity;
            foreach (var envData in SimulationManager.Instance.sceneRoot.envData)
            {
                // Each environment is described by a center and a full size, so half the size lies
                // on each side of the center.
                var env_xMin = envData.center.x - envData.bounds.x / 2f;
                var env_xMax = envData.center.x + envData.bounds.x / 2f;
                var env_zMin = envData.center.z - envData.bounds.z / 2f;
                var env_zMax = envData.center.z + envData.bounds.z / 2f;
                if (env_xMin < xMin)
                    xMin = env_xMin;
                if(env_xMax > xMax)
                    xMax = env_xMax;
                if (env_zMin < zMin)
                    zMin = env_zMin;
                if(env_zMax > zMax)
                    zMax = env_zMax;
            }

            // Set the shape.
            shape[0] = (int) ((xMax - xMin) / cell_size) + 1;
            shape[1] = (int) ((zMax - zMin) / cell_size) + 1;
            // Resize the maps.
            map = new byte[shape[0] * shape[1]];
            // All per-cell arrays are sized to map.Length and share its flat index.
            raycastPositions = new Vector3[map.Length];
            overlapPositions = new Vector3[map.Length, 2];
            points = new Vector2Int[map.Length];
            positions = new float[map.Length * 2];
            // Set the raycast positions.
            var overlapY = raycast_y / 2;
            var positionIndex = 0;
            var pointsDict = new Dictionary<Vector2Int, int>();
            // Cell i sits at column i % shape[0] and row i / shape[0]. Its world position is
            // measured from the minimum corner of the bounds.
            for (var i = 0; i < map.Length; i++)
            {
                // Set the point in the list.
                var point = IndexToCoordinates(i);
                // Set the point dictionary.
                pointsDict.Add(point, i);
                // Set the points.
                points[i] = point;
                // Get the position as a Vector2.
                var position2D = new Vector2(xMin + point.x * cell_size, zMin + point.y * cell_size);
                // Set the raycast position as a Vector3.
                raycastPositions[i] = new Vector3(position2D.x, raycast_y, position2D.y);
                // Set the overlap positions as Vector3s.
                overlapPositions[i, 0] = new Vector3(position2D.x, overlapY, position2D.y);
                // The capsule runs from half the raycast height down to the mirrored negative
                // height, centered on y = 0.
                overlapPositions[i, 1] = new Vector3(position2D.x, -overlapY, position2D.y);
                // Set the positions.
                positions[positionIndex] = position2D.x;
                // Positions holds x, z pairs: cell i is stored at indices 2i and 2i+1.
                positions[positionIndex + 1] = position2D.y;
                // Iterate the position index.
                positionIndex += 2;
            }
            // The capsule radius is half a cell, so neighboring capsules touch but do not overlap
            // each other.
            overlapRadius = cell_size / 2f;
            
            // Get the neighbors for each point in the grid.
            neighbors = new int[map.Length][];
            // Neighbor lists are computed once here so the flood fill each frame does not need
            // dictionary lookups.
            for (var i = 0; i < map.Length; i++)
                neighbors[i] = GetNeighbors(points[i], pointsDict);
            
            // Resize `traversed` and `falses`
            traversed = new bool[map.Length];
            falses = new bool[map.Length];

            // The base subscription is made last, so output cannot start before the grid arrays
            // exist.
            base.Subscribe();
        }


        /// <summary>Add output data.</summary>
        /// <param name="data">The NetMQ message.</param>
        protected override void GetOutputData(ref NetMQMessage data)
        {
            // Reset the `traversed` array for pathfinding.
            System.Buffer.BlockCopy(falses, 0, traversed, 0, falses.Length);

            // Every cell is recomputed each frame from the current physics state.
            for (var i = 0; i < map.Length; i++)
            {
                // If the raycast doesn't hit anything, the cell is out of bounds.
                if (!Physics.Raycast(raycastPositions[i], Vector3.down, out RaycastHit hit))
                {
                    // If nothing is below the ray, the cell is out of bounds.
                    map[i] = OUT_OF_BOUNDS;
                    continue;
                }

                // The first hit is occupied only if it is a cached object that is not in
                // ignore_objects. Other hits, such as the floor, go on to the capsule check.
                if (hit.collider.GetCachedObject(out CachedObjectBase cachedObject) && !ignore_objects.Contains(cachedObject.id))
                    map[i] = OCCUPIED;
                else
                {
                    map[i] = FREE;
                    // Check for overlap.
                    var n = Physics.OverlapCapsuleNonAlloc(overlapPositions[i, 0], overlapPositions[i, 1], overlapRadius, overlapColliders);
                    for (var j = 0; j < n; j++)
                    {
                        if (overlapColliders[j].GetCachedObject(out cachedObject))
                        {
                            // Ignored objects do not mark the cell occupied, but the remaining
                            // colliders are still checked.
                            if (ignore_objects.Contains(cachedObject.id))
                                continue;
                            map[i] = OCCUPIED;
                            break;
                        }

                        // An untracked collider makes the cell occupied unless it is tagged
                        // "floor".
                        if (overlapColliders[j].tag != "floor")
                        {
                            map[i] = OCCUPIED;
                            break;
                        }
                    }
                }
            }
            
            // Set isolated islands to 3.
            var islands = GetIslands();
            // Islands are sorted by size in ascending order, so skipping the last one keeps the
            // largest free region as free. Every smaller island is marked isolated. If there is
            // only one island, nothing changes.
            for (var i = 0; i < islands.Length - 1; i++)
            {
                var n = islands[i].Count;
                for (var j = 0; j < n; j++)
                    map[islands[i][j]] = ISOLATED;
            }
            
            // Convert the list of bytes to a byte vector.
            var flatBufferBuilder = new FlatBufferBuilder(1);
            // The controller receives three vectors: cell values, x/z positions, and the two grid
            // dimensions.
            OccupancyMap.FinishOccupancyMapBuffer(flatBufferBuilder, OccupancyMap.CreateOccupancyMap(flatBufferBuilder, OccupancyMap.CreateMapVectorBlock(flatBufferBuilder, map), OccupancyMap.CreatePositionsVectorBlock(flatBufferBuilder, positions), OccupancyMap.CreateShapeVectorBlock(flatBufferBuilder, shape)));
            data.Append(flatBufferBuilder.SizedByteArray());
        }
        
        /// <summary>Flattened array index to Vector2Int.</summary>
        /// <param name="index">The flattened index.</param>
        /// <returns>A Vector2Int.</returns>
        private Vector2Int IndexToCoordinates(int index)
        {
            // This is row-major order with x varying fastest. For example, with shape[0] = 21,
            // index 45 becomes (3, 2).
            return new Vector2Int(index % shape[0], index / shape[0]);
        }

        /// <summary>Returns the grid point position indices for a point.</summary>
        /// <param name="center">The center point.</param>
        /// <param name="pointsDict">The points dictionary.</param>
        /// <returns>An array of point position indices.</returns>
        private int[] GetNeighbors(Vector2Int center, Dictionary<Vector2Int, int> pointsDict)
        {
            // Up to 8 neighbors are returned, clockwise from +y. Edge and corner cells get fewer.
            var indices = new Queue<int>();
            EnqueueNeighbor(new Vector2Int(center.x, center.y + 1), pointsDict, ref indices);
            EnqueueNeighbor(new Vector2Int(center.x + 1, center.y + 1), pointsDict, ref indices);
            EnqueueNeighbor(new Vector2Int(center.x + 1, center.y), pointsDict, ref indices);
            EnqueueNeighbor(new Vector2Int(center.x + 1, center.y - 1), pointsDict, ref indices);
            EnqueueNeighbor(new Vector2Int(center.x, center.y - 1), pointsDict, ref indices);
            EnqueueNeighbor(new Vector2Int(center.x - 1, center.y - 1), pointsDict, ref indices);
            EnqueueNeighbor(new Vector2Int(center.x - 1, center.y), pointsDict, ref indices);
            EnqueueNeighbor(new Vector2Int(center.x - 1, center.y + 1), pointsDict, ref indices);
            return indices.ToArray();
        }

        /// <summary>Returns true if a point in an occupancy grid is within bounds of the grid map.</summary>
        /// <param name="point">The point.</param>
        /// <returns>True if the point is in bounds.</returns>
        private bool IsInGrid(Vector2Int point)
        {
            return point.x >= 0 && point.x < shape[0] && point.y >= 0 && point.y < shape[1];
        }

        /// <summary>If the point (x, y) is in the grid, add its neighbor (index of the point found in the points dictionary) to indices.</summary>
        /// <param name="point">The original point.</param>
        /// <param name="pointsDict">The points dictionary.</param>
        /// <param name="indices">The list of neighboring indices (of points).</param>
        private void EnqueueNeighbor(Vector2Int point, Dictionary<Vector2Int, int> pointsDict, ref Queue<int> indices)
        {
            if (IsInGrid(point))
                indices.Enqueue(pointsDict[point]);
        }

        /// <summary>Flood fill pathfinding algorithm for finding isolated islands of empty cells.</summary>
        /// <returns>The indices of cells that are part of cells that are isolated from the rest of the islands.</returns>
        private List<int>[] GetIslands()
        {
            // This array is local and separate from the traversed field.
            var traversed = new bool[map.Length];
            var islands = new List<List<int>>();

            // Every cell starts a search. Cells that are not free produce an empty island, which
            // is still added to the list.
            for (var i = 0; i < map.Length; i++)
            {
                if (traversed[i])
                    continue;
                var queue = new Queue<int>();
                queue.Enqueue(i);
                var island = new List<int>();
                while (queue.Count > 0)
                {
                    var index = queue.Dequeue();
                    // Ignore out of bounds or occupied points.
                    if (!IsInGrid(points[index]) || map[index] != FREE || island.Contains(index))
                        continue;
                    // Enqueue the neighbors.
                    island.Add(index);
                    for (var j = 0; j < neighbors[index].Length; j++)
                        queue.Enqueue(neighbors[index][j]);
                }
                // Set the island.
                var islandCount = island.Count;
                // Cells already placed in an island are skipped as later starting points.
                if (islandCount > 0)
                {
                    for (var j = 0; j < islandCount; j++)
                        traversed[island[j]] = true;
                }
                islands.Add(island);
            }

            // Sorting ascending is what lets the caller treat the last island as the main free
            // area.
            return islands.OrderBy(island => island.Count).ToArray();
        }
    }
}

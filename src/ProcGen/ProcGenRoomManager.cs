/*
 * Builds a procedurally generated room from a set of grid points: CreateExteriorWalls sizes the
 * room from the highest point coordinates, builds the floor, reflection probe and parent objects,
 * and places one wall prefab per point. Each prefab is chosen by which of the point's neighbours
 * are also in the set. Every wall, tile and the floor is shifted by half the room size so that the
 * room is centred on the world origin. CreateInteriorWalls, CreateCeiling and CreateCeilingTile
 * rely on the size, parents and prefab cache that CreateExteriorWalls sets up, so it has to run
 * first. The setter methods then restyle the stored walls, ceiling tiles and floor.
 */
using UnityEngine;
using System.Collections.Generic;
using RALSADEXInput;
using RALSADEX;
using static UtilExtensionMethods;
using System.Linq;

namespace ProcGen
{
    public class ProcGenRoomManager : Singleton<ProcGenRoomManager>
    {
        public const string DIR_PROC_GEN = "ProcGen/";

        private const string PATH_CEILING_TILE_PREFAB = "ProcGen/ceiling_tile";
        private const string DIR_WALLS_ROOT = "ProcGen/Walls/";
        private const string DIR_PREFABS = "ProcGen/Walls/Prefabs/";
        private const string DIR_WALL_PREFABS = DIR_PREFABS + "Walls/";
        private const string DIR_WINDOW_PREFABS = DIR_PREFABS + "Windows/";

        private const string ROOM_PARENT_OBJECT_NAME = "room";
        private const string WALLS_PARENT_OBJECT_NAME = "walls";
        private const string FLOOR_ROOT_NAME = "floors";
        private const string CEILING_ROOT_NAME = "ceiling";
        private const string REFLECTION_PROBE_NAME = "reflection probe";
        private const string PATH_DEFAULT_FLOOR_MATERIAL = "ProcGen/default_floor_material";

        private const float HEIGHT = 2.85f;

        /// <summary>
        /// Maps each set of occupied neighbour directions to a prefab file name under
        /// DIR_WALL_PREFABS; the empty set gives "pillar", for a point with no neighbours in the
        /// set. HashSet keys compare by reference, so this table is only enumerated and never
        /// looked up by set.
        /// </summary>
        private static readonly Dictionary<HashSet<CardinalDirection>, string> WallPrefabFilenames = new Dictionary<HashSet<CardinalDirection>, string>()
        {
        { new HashSet<CardinalDirection>{ CardinalDirection.east }, "E"},
        { new HashSet<CardinalDirection>{ CardinalDirection.east, CardinalDirection.north, CardinalDirection.west }, "ENW"},
        { new HashSet<CardinalDirection>{ CardinalDirection.east, CardinalDirection.south, CardinalDirection.west }, "ESW"},
        { new HashSet<CardinalDirection>{ CardinalDirection.east, CardinalDirection.west }, "EW"},
        { new HashSet<CardinalDirection>{ CardinalDirection.north }, "N"},
        { new HashSet<CardinalDirection>{ CardinalDirection.west, CardinalDirection.north }, "NW"},
        { new HashSet<CardinalDirection>{ CardinalDirection.east, CardinalDirection.north }, "NE"},
        { new HashSet<CardinalDirection>{ CardinalDirection.east, CardinalDirection.north, CardinalDirection.south }, "NES"},
        { new HashSet<CardinalDirection>{ CardinalDirection.north, CardinalDirection.south }, "NS"},
        { new HashSet<CardinalDirection>{ CardinalDirection.east, CardinalDirection.north, CardinalDirection.west, CardinalDirection.south }, "NSEW"},
        { new HashSet<CardinalDirection>{ CardinalDirection.south, CardinalDirection.north, CardinalDirection.west }, "NWS"},
        { new HashSet<CardinalDirection>{ }, "pillar"},
        { new HashSet<CardinalDirection>{ CardinalDirection.south }, "S" },
        { new HashSet<CardinalDirection>{ CardinalDirection.east, CardinalDirection.south }, "SE"},
        { new HashSet<CardinalDirection>{ CardinalDirection.west, CardinalDirection.south }, "SW"},
        { new HashSet<CardinalDirection>{ CardinalDirection.west }, "W"}
        };

        /// <summary>
        /// Pairs a spawned Wall with the grid point it was placed at, so walls can later be found
        /// by point.
        /// </summary>
        private struct WallData
        {
            public Wall wall;
            public GridPoint point;

            public WallData(Wall wall, GridPoint point)
            {
                this.wall = wall;
                this.point = point;
            }
        }

        /// <summary>
        /// Treats two WallData values as equal when their grid points are equal, whatever Wall they
        /// hold.
        /// </summary>
        private struct WallComparer : IEqualityComparer<WallData>
        {
            public bool Equals(WallData a, WallData b)
            {
                return a.point.Equals(b.point);
            }

            public int GetHashCode(WallData o)
            {
                return GetHashCode();
            }
        }

        /// <summary>
        /// Static caches, loaded lazily on first use and shared by every instance; wallPrefabs is
        /// keyed by the summed direction values of each set in WallPrefabFilenames.
        /// </summary>
        private static Dictionary<int, GameObject> wallPrefabs;
        private static GameObject ceilingTilePrefab;
        private static Material defaultFloorMaterial;

        private Transform roomsParent;
        private Transform wallsParent;
        private Transform ceilingParent;
        /// <summary>
        /// x and z hold the highest grid x and y of the exterior points, and y is HEIGHT. For
        /// example, points reaching x 10 and y 6 give (10, 2.85, 6). It is set in
        /// CreateExteriorWalls and read by GetCenterOffset and CreateCeiling.
        /// </summary>
        private Vector3 size;
        private MeshRenderer floor;

        private HashSet<WallData> walls = new HashSet<WallData>();
        private HashSet<GridPoint> exteriorPoints = new HashSet<GridPoint>();

        /// <summary>
        /// One tile per grid point; a second tile at the same point would make Add throw, which
        /// CreateCeilingTile avoids by checking first.
        /// </summary>
        private Dictionary<GridPoint, GameObject> ceiling = new Dictionary<GridPoint, GameObject>();

        public void Convexify()
        {
            // Make all mesh colliders convex for physics sim
            foreach (WallData w in walls)
            {
                w.wall.GetComponent<MeshCollider>().convex = true;
            }

            foreach (GameObject c in ceiling.Values)
            {
                c.GetComponent<MeshCollider>().convex = true;
            }

            // This collider is the one added in CreateExteriorWalls, so floor is null until that
            // method has run.
            floor.GetComponent<MeshCollider>().convex = true;
        }

        public void DestroyCeilingTile(GridPoint tile)
        {
            if (!ceiling.ContainsKey(tile))
            {
                return;
            }

            // Unity's Destroy is deferred, but the entry is removed at once, so the point can take
            // a new tile in the same frame.
            Destroy(ceiling[tile].gameObject);
            ceiling.Remove(tile);
        }

        public void DestroyCeiling()
        {
            foreach (GridPoint p in ceiling.Keys)
            {
                Destroy(ceiling[p].gameObject);
            }

            // Keys are only read inside the loop, so clearing afterwards avoids changing the
            // dictionary while it is enumerated.
            ceiling.Clear();
        }

        public void CreateCeilingTile(GridPoint tile)
        {
            if (ceiling.ContainsKey(tile))
            {
                SendLogMessages.LogWarning("Rooms already have a ceiling tile at position " + tile, GetType());
                return;
            }

            if (ceilingTilePrefab == null)
            {
                ceilingTilePrefab = Resources.Load<GameObject>(PATH_CEILING_TILE_PREFAB);
            }

            CreateCeilingTileAt(tile);
        }

        /// <summary>
        /// Creates (size.x + 1) × (size.z + 1) tiles because both bounds are inclusive; a 10 × 6
        /// room gets 11 × 7 = 77. Calling it again without DestroyCeiling makes ceiling.Add throw
        /// on the first point that already has a tile.
        /// </summary>
        public void CreateCeiling()
        {
            if (ceilingTilePrefab == null)
            {
                ceilingTilePrefab = Resources.Load<GameObject>(PATH_CEILING_TILE_PREFAB);
            }

            for (int i = 0; i <= size.x; i++)
            {
                for (int j = 0; j <= size.z; j++)
                {
                    GridPoint p = new GridPoint(i, j);

                    // Nothing adds to exteriorPoints, so every candidate point gets a tile.
                    if (exteriorPoints.Contains(p))
                    {
                        continue;
                    }

                    CreateCeilingTileAt(p);
                }
            }
        }

        public void SetFloorColor(Color color)
        {
            foreach (Renderer r in floor.GetComponentsInChildren<Renderer>())
            {
                // Renderer.materials returns per-renderer material instances, so the colour change
                // stays on this floor and does not touch the shared asset.
                foreach (Material m in r.materials)
                {
                    m.SetColor("_Color", color);
                }
            }
        }

        public void SetWallsColor(Color color)
        {
            foreach (WallData wall in walls)
            {
                wall.wall.SetColor(color);
            }
        }

        public void SetCeilingColor(Color color)
        {
            foreach (GameObject c in ceiling.Values)
            {
                foreach (Renderer r in c.GetComponentsInChildren<Renderer>())
                {
                    foreach (Material m in r.materials)
                    {
                        m.SetColor("_Color", color);
                    }
                }
            }
        }

        /// <summary>
        /// Only y changes. Tiles made later by CreateCeilingTile still start at HEIGHT, not at this
        /// height.
        /// </summary>
        public void SetCeilingHeight(float height)
        {
            foreach (GridPoint p in ceiling.Keys)
            {
                ceiling[p].transform.position = new Vector3(ceiling[p].transform.position.x, height, ceiling[p].transform.position.z);
            }
        }

        public void SetFloorMaterial(Material material)
        {
            floor.material = material;
        }

        public void SetCeilingMaterial(Material material)
        {
            foreach (GameObject c in ceiling.Values)
            {
                foreach (Renderer r in c.GetComponentsInChildren<Renderer>())
                {
                    // Each slot's per-renderer instance is destroyed before being replaced, and
                    // every slot receives the same given material.
                    Material[] mats = new Material[r.materials.Length];

                    for (int i = 0; i < r.materials.Length; i++)
                    {
                        UnityEngine.Object.Destroy(r.materials[i]);
                        mats[i] = material;
                    }

                    r.materials = mats;
                }
            }
        }

        public void SetFloorTextureScaling(Vector2 scale)
        {
            floor.material.mainTextureScale = scale;
        }

        public void SetWallsMaterial(Material material)
        {
            foreach (WallData wall in walls)
            {
                wall.wall.SetMaterial(material);
            }
        }

        public void SetWallsTextureScaling(Vector2 scale)
        {
            foreach (WallData wall in walls)
            {
                wall.wall.SetTextureScale(scale);
            }
        }

        public void SetCeilingTextureScaling(Vector2 scale)
        {
            foreach (GameObject c in ceiling.Values)
            {
                foreach (Renderer r in c.GetComponentsInChildren<Renderer>())
                {
                    foreach (Material m in r.materials)
                    {
                        m.mainTextureScale = scale;
                    }
                }
            }
        }

        /// <summary>
        /// The parameter hides the walls field; each stored wall whose point appears in the list
        /// gets the new scale, and list points without a wall are ignored.
        /// </summary>
        public void SetWallsScale(List<GridPoint> walls, Vector3 scale)
        {
            foreach (WallData wall in this.walls)
            {
                if (walls.Contains(wall.point))
                {
                    wall.wall.SetScale(scale);
                }
            }
        }

        public void CreateExteriorWalls(HashSet<GridPoint> points)
        {
            if (wallPrefabs == null)
            {
                wallPrefabs = new Dictionary<int, GameObject>();

                // Each direction set is keyed by the sum of its enum values, the same sum
                // CreateWalls computes from a point's occupied neighbours. Dictionary.Add throws
                // if two sets ever sum to the same value.
                foreach (HashSet<CardinalDirection> hashSet in WallPrefabFilenames.Keys)
                {
                    int s = hashSet.Sum(k => (int)k);
                    wallPrefabs.Add(s, Resources.Load<GameObject>(DIR_WALL_PREFABS + WallPrefabFilenames[hashSet]));
                }
            }

            // Max throws on an empty set, so at least one point is required.
            int maxX = points.Max(p => p.x);
            int maxY = points.Max(p => p.y);

            size = new Vector3(maxX, HEIGHT, maxY);

            // Registers the room's extent, from the origin with the computed size, as a
            // living-room environment with the scene root.
            SimulationManager.Instance.sceneRoot.envData.Add(new EnvData(EnvData.Env.LIVINGROOM, Vector3.zero, size));

            roomsParent = new GameObject().transform;
            roomsParent.name = ROOM_PARENT_OBJECT_NAME;
            wallsParent = new GameObject().transform;
            wallsParent.name = WALLS_PARENT_OBJECT_NAME;
            ceilingParent = new GameObject().transform;
            ceilingParent.name = CEILING_ROOT_NAME;

            // The floor goes through the same GetCenterOffset shift as the walls and tiles, so all
            // three line up around the origin.
            Mesh mesh = Utils.GetPlane(maxX, maxY, Vector3.zero);

            floor = new GameObject().AddComponent<MeshRenderer>();
            floor.gameObject.GetOrAddComponent<MeshFilter>().mesh = mesh;

            if (defaultFloorMaterial == null)
            {
                defaultFloorMaterial = Resources.Load<Material>(PATH_DEFAULT_FLOOR_MATERIAL);
            }

            floor.material = defaultFloorMaterial;
            floor.gameObject.AddComponent<MeshCollider>();
            floor.name = "floor";
            floor.tag = "floor";
            floor.transform.position = GetCenterOffset(Vector3.zero);

            // Realtime, rebuilt every frame with all faces at once, covering the room's full size
            // and centred at half the ceiling height.
            ReflectionProbe probe = new GameObject().AddComponent<ReflectionProbe>();
            probe.name = REFLECTION_PROBE_NAME;
            probe.mode = UnityEngine.Rendering.ReflectionProbeMode.Realtime;
            probe.refreshMode = UnityEngine.Rendering.ReflectionProbeRefreshMode.EveryFrame;
            probe.timeSlicingMode = UnityEngine.Rendering.ReflectionProbeTimeSlicingMode.AllFacesAtOnce;
            probe.size = size;
            probe.transform.position = new Vector3(0, HEIGHT / 2, 0);

            // Everything built here hangs under one "room" object under the scene root; walls and
            // ceiling tiles are added later under their own parents.
            roomsParent.transform.parent = SimulationManager.Instance.sceneRoot.transform;
            wallsParent.transform.parent = roomsParent.transform;
            ceilingParent.transform.parent = roomsParent.transform;
            floor.transform.parent = roomsParent.transform;
            probe.transform.parent = roomsParent.transform;

            CreateWalls(points, wallPrefabs);
        }

        /// <summary>
        /// Shifts a grid-space position by half the room size on x and z. With size (10, 2.85, 6),
        /// grid position (4, 0, 2) becomes (-1, 0, -1).
        /// </summary>
        private Vector3 GetCenterOffset(Vector3 position)
        {
            return new Vector3(position.x - size.x / 2, position.y, position.z - size.z / 2);
        }

        /// <summary>
        /// Rebuilds all walls from the union of the current wall points and the new points. The
        /// caller's set is modified by adding the old points to it, and every existing wall object
        /// is destroyed so that corner and junction prefabs are chosen again.
        /// </summary>
        public void CreateInteriorWalls(HashSet<GridPoint> points)
        {
            HashSet<GridPoint> walls = new HashSet<GridPoint>(this.walls.Select(w => w.point), new GridPointComparer());

            foreach (WallData wall in this.walls)
            {
                Destroy(wall.wall.gameObject);
            }

            this.walls.Clear();

            foreach (GridPoint p in walls)
            {
                points.Add(p);
            }

            int maxX = points.Max(p => p.x);
            int maxY = points.Max(p => p.y);

            // Uses the static prefab cache that CreateExteriorWalls fills, so it must have run
            // before this call.
            CreateWalls(points, wallPrefabs);
        }

        private void Start()
        {
            transform.parent = SimulationManager.Instance.sceneRoot.transform;
        }

        private void CreateCeilingTileAt(GridPoint p)
        {
            // Needs ceilingTilePrefab, which CreateCeiling and CreateCeilingTile load first.
            GameObject tile = Instantiate(ceilingTilePrefab);
            // Grid y maps to world z. The tile sits at ceiling height and is then centred like the
            // walls.
            tile.transform.position = new Vector3(p.x, HEIGHT, p.y);
            tile.transform.position = GetCenterOffset(tile.transform.position);
            tile.transform.parent = ceilingParent;

            ceiling.Add(p, tile);
        }

        /// <summary>
        /// For each point, collects the directions whose neighbour is also in the set, sums their
        /// enum values and spawns the matching prefab. For example, a point with neighbours only to
        /// the east and west gets the "EW" prefab, and an isolated point gets "pillar".
        /// </summary>
        private void CreateWalls(HashSet<GridPoint> points, Dictionary<int, GameObject> wallPrefabs)
        {
            foreach (GridPoint p in points)
            {
                Dictionary<CardinalDirection, GridPoint> n = p.GetNeighbors();
                HashSet<CardinalDirection> exists = new HashSet<CardinalDirection>();

                foreach (CardinalDirection dir in n.Keys)
                {
                    if (points.Contains(n[dir]))
                    {
                        exists.Add(dir);
                    }
                }

                int i = exists.Sum(d => (int)d);
                GameObject wall = Instantiate(wallPrefabs[i]);
                wall.transform.position = new Vector3(p.x, 0, p.y);
                wall.transform.position = GetCenterOffset(wall.transform.position);
                // Assumes each wall prefab carries a Wall component; the stored point is the grid
                // point, not the centred world position.
                walls.Add(new WallData(wall.GetComponent<Wall>(), p));
                wall.transform.parent = wallsParent;
            }

            // Refreshes the global collider list after the walls are spawned, so the new walls are
            // included.
            RALSADEXScenesManager.sceneColliders = FindObjectsOfType<Collider>();
        }
    }
}

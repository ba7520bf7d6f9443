using System;
using System.Collections.Generic;
using System.Linq;
using RALSADEX.Avatar;
using RALSADEX.Obi;
using RALSADEX.Robotics;
using RALSADEXInput;
using UnityEngine;
using Random = System.Random;

namespace RALSADEX
{
    /// <summary>
    /// Owns the object cache: every cached object is indexed both by ID and by GameObject, and both
    /// maps must stay in step.
    /// </summary>
    public class ProcGenSceneRoot : MonoBehaviour
    {
        // Color encoding properties.
        private const string OBJECT_COLOR = "_ObjectColor";
        private const string CATEGORY_COLOR = "_CategoryColor";
        private const string MASK_COLOR = "_MaskColor";
        private static readonly Color MaskColor = Color.red;
        
        // Put childless pivot objects on layer 9 by default so that they are captured properly by the segmentation colors shader.
        public const int LAYOUT_ITEM_LAYER = 9;
        /// <summary>
        /// Avatar IDs are multiples of this base, 2 to 128 times it, e.g. n = 2 gives 33162750.
        /// </summary>
        private const int AVATAR_ID_BASE = 16581375;
        public List<EnvData> envData = new List<EnvData>();

        /// <summary>
        /// Colors are only added, never removed here, so this set also holds colors of destroyed
        /// objects.
        /// </summary>
        public HashSet<Color> segmentationColors = new HashSet<Color>();

        // Avatars.
        public Dictionary<string, AvatarBase> avatars = new Dictionary<string, AvatarBase>();
        public Dictionary<int, CachedRobot> robots = new Dictionary<int, CachedRobot>();
        public Dictionary<int, CachedMagnebot> magnebots = new Dictionary<int, CachedMagnebot>();

        // This needs to be tracked explicitly.
        public int numCachedRigidbodyObjects;

        /// <summary>
        /// Keys must be unique; CacheObject throws on a duplicate ID or GameObject.
        /// </summary>
        private readonly Dictionary<int, CachedObjectBase> cacheByID = new Dictionary<int, CachedObjectBase>();
        private readonly Dictionary<GameObject, CachedObjectBase> cacheByObject = new Dictionary<GameObject, CachedObjectBase>();
        private Dictionary<string, Color> categoryColors = new Dictionary<string, Color>();
        private MaterialPropertyBlock mpb;

        // The first parameter is the GameObject that is destroyed.
        // The second parameter is the ID of the object that is destroyed.
        public Action<GameObject> onDestroyEarly;
        public Action<GameObject, int> onDestroyObject;

        private void Start()
        {
            SimulationManager.Instance.sceneRoot = this;
        }

        #region Assign Segmentation Colors

        /// <summary>
        /// Assign color segmentation shader properties to an object.
        /// The color is chosen at random.
        /// If the object isn't assigned a category, its category is an empty string ("").
        /// </summary>
        /// <param name="go">The object.</param>
        /// <param name="id">The object ID. If this is already taken, a new, random ID is generated.</param>
        /// <param name="color">Out value: the new color.</param>
        /// <param name="category">The object's category, such as "table", or an empty string ("").</param>
        public void SetSegmentationColor(GameObject go, ref int id, out Color color, string category)
        {
            // May replace id before the color is derived, so the color always matches the final
            // ID.
            this.InitializeForColorSegmentation(go, ref id);
            // Generate a color for this ID.
            color = ColorEncoding.EncodeIDAsColor(new Random(id).Next());
            AssignColorSegmentation(go, color, category);
        }

        /// <summary>
        /// Assign color segmentation shader properties to an object.
        /// The color is pre-determined.
        /// If the object isn't assigned a category, its category is an empty string ("").
        /// </summary>
        /// <param name="go">The object.</param>
        /// <param name="id">The object ID. If this is already taken, a new, random ID is generated.</param>
        /// <param name="color">The object's color.</param>
        /// <param name="category">The object's category, such as "table", or an empty string ("").</param>
        public void SetSegmentationColor(GameObject go, ref int id, Color color, string category)
        {
            this.InitializeForColorSegmentation(go, ref id);
            AssignColorSegmentation(go, color, category);
        }
        
        /// <summary>
        /// Unlike SetSegmentationColor this skips ID checks and layer changes, so the object should
        /// already be set up.
        /// </summary>
        public void UpdateSegmentColor(GameObject go, Color color, string category)
        {
            AssignColorSegmentation(go, color, category);
        }

        private void InitializeForColorSegmentation(GameObject go, ref int id)
        {
            // Only one retry: the new ID is not checked again, so a second collision still reaches
            // CacheObject and throws.
            if (cacheByID.ContainsKey(id))
            {
                var oldID = id;
                // Get a new ID.
                id = new Random(id).Next();
                SendLogMessages.LogWarning("Object with ID " + oldID + " already exists in the cache. This object has been given a new ID: " + id, GetType());
            }

            if (mpb == null)
            {
                mpb = new MaterialPropertyBlock();
            }
            
            // Put all "zero" objects on the same layer as visible objects.
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.layer = LAYOUT_ITEM_LAYER;
            }
            go.layer = LAYOUT_ITEM_LAYER;
        }

        /// <summary>
        /// Reuses one shared property block; values are copied into each renderer at
        /// SetPropertyBlock, so later changes don't leak back.
        /// </summary>
        private void AssignColorSegmentation(GameObject go, Color color, string category)
        {
            mpb.SetColor(OBJECT_COLOR, color);
            mpb.SetColor(MASK_COLOR, MaskColor);
            // The category color is derived from the string itself, so equal categories always
            // share a color; the first entry is kept in the dictionary.
            var categoryColor = ColorEncoding.EncodeTagAsColor(category);
            // Only add a category color if it doesn't already exist.
            if (!this.categoryColors.ContainsKey(category))
            {
                this.categoryColors.Add(category, categoryColor);
            }
            
            mpb.SetColor(CATEGORY_COLOR, categoryColor);

            // Inactive children are skipped here, unlike the layer pass above.
            var renderers = go.GetComponentsInChildren<Renderer>();
            foreach (var r in renderers)
            {
                r.SetPropertyBlock(mpb);
            }

            // Track the colors of segmentation objects in the simulation.
            this.segmentationColors.Add(color);
        }

        /// <summary>
        /// Set whether an object is shown in the mask color.
        /// </summary>
        /// <param name="id">The object ID.</param>
        /// <param name="mask">If true, use the mask color. Otherwise, use black.</param>
        public void SetMask(int id, bool mask)
        {
            // Logs and returns instead of throwing for unknown IDs.
            if (!cacheByID.ContainsKey(id))
            {
                SendLogMessages.LogError("Can't set mask color of object with ID " + id + " because it isn't in the cache.", GetType());
                return;
            }

            // Each renderer's block is read back first, so its object and category colors stay.
            var maskBlock = new MaterialPropertyBlock();
            foreach (var r in cacheByID[id].renderers)
            {
                if (r != null)
                {
                    r.GetPropertyBlock(maskBlock);
                    maskBlock.SetColor(MASK_COLOR, mask ? MaskColor : Color.black);
                    r.SetPropertyBlock(maskBlock);
                }
            }
        }

        #endregion

        #region Cache Objects

        /// <summary>
        /// Add an object to the cache.
        /// </summary>
        /// <param name="c">The object.</param>
        private void CacheObject(CachedObjectBase c)
        {
            cacheByID.Add(c.id, c);
            cacheByObject.Add(c.go, c);
            // Keeps the rigidbody counter in step with the cache; every removal path must
            // decrement it.
            if (c is CachedRigidbodyObject)
            {
                numCachedRigidbodyObjects++;
            }
        }

        /// <summary>
        /// Add an avatar to the cache with the ID range 16,581,375 * n, where n is an integer 2-128.
        /// </summary>
        /// <param name="avatar">The avatar.</param>
        /// <param name="avatarID">The avatar ID. This isn't unique: an avatar with an avatarID string can have multiple avatar IDs.</param>
        /// <typeparam name="T">The type of avatar.</typeparam>
        /// <typeparam name="U">The type of cached avatar.</typeparam>
        /// <returns>The cached avatar.</returns>
        public U CacheAvatar<T, U>(T avatar, string avatarID) where T : AvatarBase where U : CachedAvatar
        {
            // 16581375 x n is the max range of RGB values when converting a Color32 to an integer.
            var n = 2;
            // This shouldn't happen unless you have a lot of avatars in the scene because the range is so huge.
            // However, we will guard against the possibility anyway.
            var id = AVATAR_ID_BASE * n;
            // Iterate up to once each possible number from [2, 128], only getting a new random value for id if it is already taken.
            // This is for performance reasons.
            for (; n <= 128 && this.cacheByID.ContainsKey(id); n++, id = AVATAR_ID_BASE * n) { }

            // Only make 100 attempts to get a new ID.
            for (var count = 0; count < 100 && cacheByID.ContainsKey(id); id = new System.Random().Next(), count++) {}
            // On failure it still caches with a taken ID, and the Add in CacheObject will throw.
            if (cacheByID.ContainsKey(id))
            {
                SendLogMessages.LogError("Couldn't get a unique ID for the avatar (this should never happen!)", GetType());
            }

            CachedAvatar cachedAvatar;
            if (avatar is SingleBodyAvatar)
            {
                cachedAvatar = new CachedSingleBodyAvatar(avatar, id, avatarID);
            }
            else if (avatar is SimpleBodyAvatar)
            {
                cachedAvatar = new CachedSimpleBodyAvatar(avatar, id, avatarID);
            }
            else
            {
                cachedAvatar = new CachedAvatar(avatar, id, avatarID);
            }
            CacheObject(cachedAvatar);
            // Returns null if U doesn't match the concrete cached avatar type chosen above.
            return cachedAvatar as U;
        }

        /// <summary>
        /// Add a primitive to the cache.
        /// </summary>
        /// <param name="go">The instantiated primitive.</param>
        /// <param name="id">The object ID.</param>
        /// <param name="primitiveType">The primitive type.</param>
        public void CachePrimitive(GameObject go, int id, LoadPrimitiveFromResources.PrimitiveType primitiveType)
        {
            CacheObject(new CachedPrimitive(go, id, primitiveType));
        }

        /// <summary>
        /// Add a fluid object to the cache.
        /// </summary>
        /// <param name="go">The particle system.</param>
        /// <param name="id">The object ID.</param>
        public void CacheFluidObject(GameObject go, int id)
        {
            CacheObject(new CachedObject(go, id, "FLEX"));
        }

        /// <summary>
        /// Add an Obi object to the cache.
        /// </summary>
        /// <param name="actor">The Obi actor.</param>
        /// <param name="id">The object ID.</param>
        /// <typeparam name="T">The wrapper type.</typeparam>
        /// <typeparam name="U">The Obi object type.</typeparam>
        public T CacheObiActor<T, U>(U actor, int id) where T : CachedObiActor<U>  where U : global::Obi.ObiActor
        {
            // T must have a constructor taking (U, int) or Activator throws at runtime.
            var cached = Activator.CreateInstance(typeof(T), actor, id) as T;
            CacheObject(cached);
            return cached;
        }
        
        /// <summary>
        /// Add an existing object to the object cache.
        /// </summary>
        /// <param name="c">The object.</param>
        public void CacheModel(CachedModel c)
        {
            this.CacheObject(c);

        }
        
        /// <summary>
        /// Add a humanoid to the object cache.
        /// </summary>
        /// <param name="h">The humanoid.</param>
        public void CacheHumanoid(CachedHumanoid h)
        {
            this.CacheObject(h);
        }
        
        /// <summary>
        /// Add a drone to the object cache.
        /// </summary>
        /// <param name="d">The drone.</param>
        public void CacheDrone(CachedDrone d)
        {
            this.CacheObject(d);
        }
        
        /// <summary>
        /// Add a vehicle to the object cache.
        /// </summary>
        /// <param name="v">The vehicle.</param>
        public void CacheVehicle(CachedVehicle v)
        {
            this.CacheObject(v);
        }
        
        /// <summary>
        /// Cache sub-object.
        /// </summary>
        /// <param name="c">The object.</param>
        public void CacheSubObject(CachedSubObject c)
        {
            this.CacheObject(c);
        }
        
        /// <summary>
        /// Cache robot.
        /// </summary>
        /// <param name="c">The object.</param>
        public void CacheRobot(CachedRobot c)
        {
            this.CacheObject(c);
            // Added to the object cache first, so a duplicate ID throws before the robot map is
            // touched.
            this.robots.Add(c.id, c);
        }
        
        /// <summary>
        /// Cache magnebot.
        /// </summary>
        /// <param name="c">The object.</param>
        public void CacheMagnebot(CachedMagnebot c)
        {
            // Goes through CacheRobot, so a magnebot sits in the object cache, robots and
            // magnebots at once.
            this.CacheRobot(c);
            this.magnebots.Add(c.id, c);
        }
        
        /// <summary>
        /// Cache VR node.
        /// </summary>
        /// <param name="c">The object.</param>
        public void CacheVRNode(CachedVRNode c)
        {
            this.CacheObject(c);
        }

        #endregion
        
        #region Destroy Objects
        
        /// <summary>
        /// Remove a robot from the cache.
        /// </summary>
        /// <param name="id">The object ID.</param>
        /// <param name="robot">The robot.</param>
        public void RemoveRobot(int id, CachedRobot robot)
        {
            if (!this.robots.ContainsKey(id))
            {
                return;
            }
            this.robots.Remove(id);
            this.cacheByID.Remove(id);
            this.cacheByObject.Remove(robot.go);
            if (this.magnebots.ContainsKey(id))
            {
                this.magnebots.Remove(id);
            }
            var renderers = robot.go.GetComponentsInChildren<Renderer>();
            foreach (var r in renderers)
            {
                foreach (var material in r.materials)
                {
                    Destroy(material);
                }
            }

            var meshFilters = robot.go.GetComponentsInChildren<MeshFilter>();
            foreach (var meshFilter in meshFilters)
            {
                // Only readable meshes are destroyed; accessing mesh instantiates a per-filter
                // copy.
                if (meshFilter.mesh.isReadable)
                {
                    Destroy(meshFilter.mesh);
                }
            }

            robot.DestroyPhysicMaterials();
            Destroy(robot.go);
        }

        /// <summary>
        /// Destroys an object in the cache (assuming that the object exists in the cache).
        /// </summary>
        /// <param name="uniqueID">The object ID.</param>
        public void DestroyInCache(int uniqueID)
        {
            if (!cacheByID.ContainsKey(uniqueID))
            {
                SendLogMessages.LogWarning("Could not destroy object: " + uniqueID + "(object does not exist in the cache.)", GetType());
                return;
            }
            
            // Runs before any teardown so listeners still see an intact object.
            onDestroyEarly?.Invoke(cacheByID[uniqueID].go);

            if (cacheByObject[cacheByID[uniqueID].go] is CachedRigidbodyObject)
            {
                this.numCachedRigidbodyObjects--;
            }
            
            if (cacheByObject[cacheByID[uniqueID].go] is CachedObiActorBase)
            {
                ObiManager.Instance.DestroyActor((CachedObiActorBase)cacheByObject[cacheByID[uniqueID].go]);
            }
            
            // The entry may hold a destroyed GameObject; then it is only removed from both maps.
            if (cacheByID[uniqueID].go != null)
            {
                var renderers = cacheByID[uniqueID].go.GetComponentsInChildren<Renderer>();
                foreach (var r in renderers)
                {
                    if (r == null)
                    {
                        continue;
                    }

                    // Reading materials creates instances, which are then destroyed along with the
                    // shared copies for this renderer.
                    foreach (var material in r.materials)
                    {
                        Destroy(material);
                    }
                }

                var meshFilters = cacheByID[uniqueID].go.GetComponentsInChildren<MeshFilter>();
                foreach (var meshFilter in meshFilters)
                {
                    if (meshFilter == null)
                    {
                        continue;
                    }

                    if (meshFilter.mesh.isReadable)
                    {
                        Destroy(meshFilter.mesh);
                    }
                }
                cacheByID[uniqueID].DestroyPhysicMaterials();
                
                // Listeners get the GameObject before it leaves the object map and is destroyed.
                onDestroyObject?.Invoke(cacheByID[uniqueID].go, uniqueID);
                Destroy(cacheByID[uniqueID].go);
            }

            // The object may be null (for example, avatar body parts).
            cacheByObject.Remove(cacheByID[uniqueID].go);
            cacheByID.Remove(uniqueID);
        }

        /// <summary>
        /// Destroys an object in the cache (assuming that the game object exists in the cache).
        /// This overload is used for destroying objects found by name. E.g. GameObject.Find().Destroy()
        /// </summary>
        /// <param name="go">The object.</param>
        public void DestroyInCache(GameObject go)
        {
            if (!cacheByObject.ContainsKey(go))
            {
                SendLogMessages.LogWarning("Could not destroy object: " + go.name + "(object does not exist in the cache.)", GetType());
                return;
            }
            
            if (cacheByObject[go] is CachedRigidbodyObject)
            {
                this.numCachedRigidbodyObjects--;
            }
            
            cacheByID.Remove(cacheByObject[go].id);
            cacheByObject.Remove(go);
            Destroy(go);
        }

        /// <summary>
        /// Returns the ID of an object in the object cache, or -1 if it doesn't exist.
        /// </summary>
        /// <param name="go">The object.</param>
        /// <param name="exists">Out value: True if the object exists.</param>
        /// <returns>The object ID.</returns>
        public int GetObjectID(GameObject go, out bool exists)
        {
            if (!this.cacheByObject.ContainsKey(go))
            {
                exists = false;
                return -1;
            }
            exists = true;
            return this.cacheByObject[go].id;
        }

        #endregion

        public void ClearCache()
        {
            // Copies the keys because DestroyInCache removes entries while iterating.
            foreach (var i in cacheByID.Keys.ToArray())
            {
                DestroyInCache(i);
            }
            
            // Clears any entries the per-ID pass leaves behind, such as GameObject keys left by
            // null objects.
            this.cacheByObject.Clear();
            this.cacheByID.Clear();
            numCachedRigidbodyObjects = 0;
        }

        public void ClearAllCaches()
        {
            this.ClearCache();
            this.avatars.Clear();
            robots.Clear();
            magnebots.Clear();
        }

        public void SendCategories(Google.FlatBuffers.FlatBufferBuilder fbb)
        {
            // Sized from the category count; the loop fills every slot because it walks the same
            // dictionary.
            var categories = new Google.FlatBuffers.Offset<FBOutput.Category>[categoryColors.Count];
            var j = 0;
            foreach (var cat in categoryColors.Keys)
            {
                var nameOffset = fbb.CreateString(cat);
                FBOutput.Category.StartCategory(fbb);
                FBOutput.Category.AddName(fbb, nameOffset);
                // Channels in 0..1 are scaled and truncated to 0..255, e.g. 0.5 gives 127.
                FBOutput.Category.AddColor(fbb, FBOutput.Color.CreateColor(fbb, (int)(categoryColors[cat].r * 255), (int)(categoryColors[cat].g * 255), (int)(categoryColors[cat].b * 255)));
                categories[j] = FBOutput.Category.EndCategory(fbb);
                j++;
            }
            FBOutput.Categories.FinishCategoriesBuffer(fbb, FBOutput.Categories.CreateCategories(fbb, FBOutput.Categories.CreateCategoryDataVector(fbb, categories)));
        }
        
        /// <summary>
        /// Only the ID map is rekeyed; cacheByObject still points to the same entry, so both stay
        /// consistent. Throws if the new ID is taken.
        /// </summary>
        public void SetID(CachedObjectBase co, int id)
        {
            this.cacheByID.Remove(co.id);
            co.id = id;
            this.cacheByID.Add(id, co);
        }

        #region Read Object Cache

        /// <summary>
        /// Returns array of objects in the cache, filtered by type.
        /// The main use of this method is for getting all avatars currently in the scene of a specific type, such as using this to retrieve all ThirdPerson avatars.
        /// </summary>
        /// <typeparam name="T">Type of Cached Object.</typeparam>
        /// <returns>Array of GameObjects matching the Cached Type.</returns>
        public GameObject[] GetCachedObjects<T>() where T : CachedObject
        {
            // Objects whose GameObject was destroyed still appear as null or destroyed entries.
            return this.cacheByID.Values.Where(c => c is T).Select(c => c.go).ToArray();
        }
        
        /// <summary>
        /// Returns IEnumerable of objects in the cache.
        /// </summary>
        /// <returns>Iterator of CachedObjectBases</returns>
        public IEnumerable<CachedObjectBase> GetCachedObjects()
        {
            // A live view: it must not be enumerated while objects are cached or destroyed.
            return this.cacheByID.Values;
        }

        /// <summary>
        /// Returns a cached object, if it exists in the object cache.
        /// </summary>
        /// <param name="uniqueID">The object ID.</param>
        /// <param name="exists">Out value: True if the object exists.</param>
        /// <returns>The cached object, or null.</returns>
        public CachedObjectBase GetCachedObject(int uniqueID, out bool exists)
        {
            if (!this.cacheByID.ContainsKey(uniqueID))
            {
                exists = false;
                return null;
            }

            exists = true;
            return this.cacheByID[uniqueID];
        }

        /// <summary>
        /// Returns a cached object, if it exists in the object cache.
        /// </summary>
        /// <param name="go">The object.</param>
        /// <param name="exists">Out value: True if the object exists.</param>
        /// <returns>The cached object, or null.</returns>
        public CachedObjectBase GetCachedObject(GameObject go, out bool exists)
        {
            if (!this.cacheByObject.ContainsKey(go))
            {
                exists = false;
                return null;
            }

            exists = true;
            return this.cacheByObject[go];
        }

        #endregion
    }
}

/*
 * Indexes a robot's hierarchy for lookup by ID and by GameObject. The root articulation body uses
 * the robot's ID, and every other transform gets an ID from a Random seeded with that ID, so the
 * same hierarchy always yields the same IDs. ListenForCollisions then attaches collision listeners
 * to the joints that can move.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RALSADEX.Robotics
{
    public class CachedRobot: CachedObjectBase
    {
        public const string CATEGORY = "robot";
        
        /// The root articulation body.
        public readonly ArticulationBody root;
        /// Key = ID, value = articulation body.
        public Dictionary<int, CachedArticulationBody> articulationBodies = new Dictionary<int, CachedArticulationBody>();
        /// Key = GameObject, value = articulation body.
        public Dictionary<GameObject, CachedArticulationBody> articulationBodiesByGameObject = new Dictionary<GameObject, CachedArticulationBody>();
        /// Key = ID, value = non-joint object.
        public Dictionary<int, CachedObject> nonJointBodies = new Dictionary<int, CachedObject>();

        public CachedRobot(GameObject go, int id): base(go, id, CATEGORY)
        {
            root = go.GetComponent<ArticulationBody>();
            var rootBody = new CachedArticulationBody(id, root.gameObject, id);
            articulationBodies.Add(id, rootBody);
            articulationBodiesByGameObject.Add(root.gameObject, rootBody);
            // Seeded with the robot ID, so IDs repeat across runs for the same hierarchy and child
            // order.
            var random = new System.Random(id);
            foreach (var t in go.GetComponentsInChildren<Transform>())
            {
                // GetComponentsInChildren includes the root itself. Matching it by name files it
                // only as a non-joint object, so it is not added to the articulation maps a second
                // time.
                if (t.name == go.name)
                    nonJointBodies.Add(id, new CachedObject(t.gameObject, id, CATEGORY));
                else
                {
                    // A number is drawn for every transform not named like the root, even ones
                    // that end up stored nowhere. Each ID therefore depends on the transform's
                    // place in the hierarchy order.
                    var randomID = random.Next();
                    var child = t.GetComponent<ArticulationBody>();
                    if (child != null)
                    {
                        var body = new CachedArticulationBody(id, child.gameObject, randomID);
                        articulationBodies.Add(randomID, body);
                        articulationBodiesByGameObject.Add(child.gameObject, body);
                    }
                    else if (t.GetComponent<Renderer>() != null)
                        nonJointBodies.Add(randomID, new CachedObject(t.gameObject, randomID, CATEGORY));
                }
            }
        }

        public override void ListenForCollisions(bool enter, bool stay, bool exit, int collisionTypes)
        {
            foreach (var articulationBody in articulationBodies.Values)
            {
                // Joints that are fixed and immovable get no listener. Every other joint gets a
                // CollisionListener initialized with its cached ID.
                if (articulationBody.articulationBody.jointType == ArticulationJointType.FixedJoint &&
                    articulationBody.articulationBody.immovable)
                    continue;
                var cl = articulationBody.go.GetOrAddComponent<CollisionListener>();
                cl.Init(articulationBody.id, enter, stay, exit, collisionTypes);
            }
        }
    }
}

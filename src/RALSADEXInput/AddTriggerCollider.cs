using System.Collections.Generic;
using UnityEngine;
using RALSADEX;

namespace RALSADEXInput
{
    /// <summary>
    /// Add an invisible trigger collider to an object.
    /// </summary>
    public class AddTriggerCollider : ObjectCommand
    {
        /// <summary>
        /// The supported trigger shape types and their associated prefabs.
        /// </summary>
        public enum TriggerShape
        {
            cube,
            sphere,
            cylinder
        }

        private const string PATH = "triggers/";
        private const string NAME = "trigger_collider";

        private static readonly Dictionary<TriggerShape, string> Prefabs = new Dictionary<TriggerShape, string>
        {
            {TriggerShape.cube, "trigger_cube"},
            {TriggerShape.sphere, "trigger_sphere"},
            {TriggerShape.cylinder, "trigger_cylinder"}
        };

        // The shape of the trigger.
        public TriggerShape shape;
        // The scale of the trigger collider.
        public Vector3 scale = Vector3.one;
        // The position of the trigger collider.
        public Vector3 position = Vector3.zero;
        // The rotation of the trigger collider.
        public Vector3 rotation = Vector3.zero;

        // If true, this trigger can send messages on ENTER.
        public bool enter;
        // If true, this trigger can send messages on STAY. This can send many more messages than ENTER or EXIT.
        public bool stay;
        // If true, this trigger can send messages on EXIT.
        public bool exit;

        // The optional ID of the trigger.
        public int trigger_id;

        /// <summary>
        /// Instantiates the trigger prefab, attaches it to the object and sets up its listener.
        /// </summary>
        protected override void DoObject(CachedObject co)
        {
            // An unknown shape throws, because only the three entries in Prefabs exist.
            var trigger = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(PATH + Prefabs[shape]));
            trigger.name = NAME;
            // Scale is set before parenting, so it becomes local scale relative to the parent at
            // parenting time.
            trigger.transform.localScale = scale;
            trigger.transform.parent = co.go.transform;
            // Position and rotation are set after parenting, so they are local to the object.
            trigger.transform.localPosition = position;
            trigger.transform.localEulerAngles = rotation;
            var triggerListener = trigger.AddComponent<TriggerListener>();
            // The listener reports for the parent object's ID and trigger_id, on only the enabled
            // events.
            triggerListener.Init(co.id, trigger_id, enter, stay, exit);
        }
    }
}

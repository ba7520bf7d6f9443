using System.Reflection;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Creates an avatar with an image sensor and caches it under its ID.
    /// </summary>
    public class CreateAvatar : Command
    {
        /// <summary>
        /// A_Img_Caps_Kinematic is a single-body capsule avatar whose rigidbody is kinematic.
        /// </summary>
        public enum AvatarType { A_Img_Caps_Kinematic, A_Single_Body, A_Simple_Body, A_First_Person }

        /// <summary>
        /// The avatar ID.
        /// </summary>
        public string id = "a";
        /// <summary>
        /// The type of avatar.
        /// </summary>
        public AvatarType type;

        public override void Do()
        {
            ProcGenSceneRoot sceneRoot = SimulationManager.Instance.sceneRoot;
            if (sceneRoot.avatars.ContainsKey(id))
            {
                SendLogMessages.LogError("Avatar with ID " + id + " already exists.", GetType());
                isDone = true;
                return;
            }

            // Built inactive, as a prefab is, so that Awake and OnEnable see the whole avatar and its ID.
            GameObject go = new GameObject(type.ToString());
            go.SetActive(false);
            go.transform.SetParent(sceneRoot.transform, false);
            AvatarBase avatar;
            switch (type)
            {
                case AvatarType.A_Simple_Body:
                    avatar = go.AddComponent<SimpleBodyAvatar>();
                    SetSerializedField(avatar, "cube", AddBody(go.transform, "Cube", Vector3.one, true));
                    SetSerializedField(avatar, "capsule", AddBody(go.transform, "Capsule", new Vector3(1, 2, 1), false));
                    SetSerializedField(avatar, "cylinder", AddBody(go.transform, "Cylinder", new Vector3(1, 2, 1), false));
                    SetSerializedField(avatar, "sphere", AddBody(go.transform, "Sphere", Vector3.one, false));
                    go.AddComponent<Rigidbody>();
                    break;
                case AvatarType.A_First_Person:
                    avatar = go.AddComponent<FirstPersonAvatar>();
                    SetSerializedField(avatar, "characterController", go.GetComponent<CharacterController>());
                    break;
                default:
                    avatar = go.AddComponent<SingleBodyAvatar>();
                    AddBody(go.transform, "Capsule", new Vector3(1, 2, 1), false);
                    go.AddComponent<Rigidbody>().isKinematic = type == AvatarType.A_Img_Caps_Kinematic;
                    break;
            }

            GameObject sensor = new GameObject("SensorContainer");
            sensor.transform.SetParent(go.transform, false);
            sensor.AddComponent<ImageSynthesis>();
            sensor.AddComponent<ImageSensor>();

            avatar.id = id;
            go.SetActive(true);
            if (avatar is FirstPersonAvatar firstPerson)
            {
                firstPerson.Init(2, 1.6f, 0.5f, 45, true, 1.5f, 60, 60);
            }
            avatar.Cache();
            isDone = true;
        }

        /// <summary>
        /// A visible body: a mesh of the given size, and a box or capsule collider of that size.
        /// </summary>
        private static GameObject AddBody(Transform parent, string name, Vector3 size, bool box)
        {
            GameObject body = new GameObject(name);
            body.transform.SetParent(parent, false);
            body.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, size) };
            body.AddComponent<MeshRenderer>();
            if (box)
            {
                body.AddComponent<BoxCollider>().size = size;
            }
            else
            {
                CapsuleCollider capsule = body.AddComponent<CapsuleCollider>();
                capsule.height = size.y;
                capsule.radius = size.x / 2;
            }
            return body;
        }

        /// <summary>
        /// Sets a private serialized field, the value that an avatar prefab holds.
        /// </summary>
        private static void SetSerializedField(Component component, string field, object value)
        {
            component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
        }
    }
}

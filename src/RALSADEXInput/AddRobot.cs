/*
 * Loads a robot prefab from an asset bundle, registers each instance with the scene root as a
 * CachedRobot under id, moves it into the second loaded scene and places its root ArticulationBody
 * at position and rotation.
 */
using RALSADEX;
using RALSADEX.Robotics;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RALSADEXInput
{
    public class AddRobot : AddObjectCommand<GameObject>
    {
        public Vector3 position = Vector3.zero;

        /// <summary>
        /// Set rotation as euler angles.
        /// </summary>
        public Vector3 rotation = Vector3.zero;

        public int id;

        protected override void InitObject() 
        {
            
        }

        protected override void End(GameObject obj)
        {
            if (obj == null)
            {
                SendLogMessages.LogError("Tried to create null object.", GetType());
                isDone = true;
                return;
            }

            // Add the robot to the scene manager.
            SimulationManager.Instance.sceneRoot.CacheRobot(new CachedRobot(obj, id));

            // GetSceneAt(1) throws unless at least two scenes are loaded.
            SceneManager.MoveGameObjectToScene(obj, SceneManager.GetSceneAt(1));

            // Rotation holds Euler angles in degrees, and the ArticulationBody must sit on the
            // root object itself.
            obj.GetComponent<ArticulationBody>().TeleportRoot(position, Quaternion.Euler(rotation));

            isDone = true;
        }

        protected override GameObject Instanitate()
        {
            return Object.Instantiate(cache[name].obj);
        }
    }
}

/*
 * Spawns a Magnebot from a Resources prefab and teleports its articulation root to the given pose
 * before Init. It then moves the robot into the second loaded scene and caches it with the given
 * id.
 */
using System;
using RALSADEX.Robotics;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RALSADEXInput
{
    public class AddMagnebot : Command
    {
        private const string PREFAB_PATH = "Robots/magnebot";

        public int id;

        public Vector3 position = Vector3.zero;
        public Vector3 rotation = Vector3.zero;

        public override void Do()
        {
            Magnebot m = UnityEngine.Object.Instantiate(Resources.Load<GameObject>(PREFAB_PATH)).GetComponent<Magnebot>();
            // Articulation bodies are moved through TeleportRoot rather than by setting the
            // transform.
            m.GetComponent<ArticulationBody>().TeleportRoot(position, Quaternion.Euler(rotation));
            m.Init();

            // GetSceneAt(1) throws unless at least two scenes are loaded.
            SceneManager.MoveGameObjectToScene(m.gameObject, SceneManager.GetSceneAt(1));
            RALSADEX.SimulationManager.Instance.sceneRoot.CacheMagnebot(new CachedMagnebot(m.gameObject, id));

            isDone = true;
        }
    }
}

using UnityEngine;

namespace RALSADEX
{
    /// <summary>
    /// A region of the scene: its ID, its centre and its size.
    /// </summary>
    public class EnvData
    {
        /// <summary>
        /// The kinds of procedurally generated region; the value is the region ID.
        /// </summary>
        public enum Env
        {
            LIVINGROOM
        }

        public int id;
        public Vector3 center;
        public Vector3 bounds;

        public EnvData(int id, Vector3 center, Vector3 bounds)
        {
            this.id = id;
            this.center = center;
            this.bounds = bounds;
        }

        public EnvData(Env env, Vector3 center, Vector3 bounds) : this((int)env, center, bounds)
        {
        }
    }
}

/*
 * Caches an avatar under the AVATAR category, reading velocity, angular velocity and mass live
 * from its Rigidbody rather than storing copies.
 */
using UnityEngine;


namespace RALSADEX
{
	public class CachedAvatar : CachedObjectBase
	{
		protected const string CATEGORY = "AVATAR";
		public readonly string avatarID;
		public Vector3 velocity => rigidbody.velocity;
		public Vector3 angular_velocity => rigidbody.angularVelocity;
		public float mass => rigidbody.mass;

		private readonly Rigidbody rigidbody;

		public CachedAvatar(AvatarBase avatar, int id, string avatarID) : base(avatar.gameObject, id, CATEGORY)
		{
			this.avatarID = avatarID;
			this.rigidbody = avatar.GetComponent<Rigidbody>();
		}

        /// <summary>
        /// Intentionally empty: cached avatars register no collision listeners, whatever flags are
        /// passed.
        /// </summary>
        public override void ListenForCollisions(bool enter, bool stay, bool exit, int collisionTypes)
        {
        }
    }
}

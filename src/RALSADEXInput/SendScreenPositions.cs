using System;
using NetMQ;
using RALSADEX;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Every frame, gets the screen space position coordinates of a given 3d position in the world.
    /// </summary>
    public class SendScreenPositions : SendAvatarsCommand<SendScreenPositions>
    {
        /// <summary>
        /// Object ids for each screen indecator dot to calculate position of.
        /// </summary>
        public int[] position_ids;
        /// <summary>
        /// 3d Positions of each screen indecator dot, correlates oneto one with position_ids.
        /// </summary>
        public UnityEngine.Vector3[] positions;

        /// <summary>
        /// Each avatar gets one frame per position, so 3 positions and 2 avatars give 6 frames.
        /// </summary>
        protected override void AppendData(ref NetMQMessage data, AvatarBase avatar)
        {
            // positions is indexed by the same counter as position_ids, so it must be at least as
            // long.
            for (int i = 0; i < position_ids.Length; i++)
            {
                avatar.SendScreenPosition(ref data, positions[i], position_ids[i]);
            }
        }

        /// <summary>
        /// Never called, because AppendData is overridden and appends directly.
        /// </summary>
        protected override byte[] GetData(AvatarBase avatar)
        {
            return null;
        }
    }
}

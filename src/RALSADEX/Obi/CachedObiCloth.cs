/*
 * Caches an ObiCloth together with its tether attachments.
 */
using System.Collections.Generic;
using Obi;

namespace RALSADEX.Obi
{
    public class CachedObiCloth :
        CachedObiActor<ObiCloth>
    {
        /// <summary>
        /// Starts empty and maps each tether group to its particle attachment.
        /// </summary>
        public Dictionary<TetherParticleGroup, ObiParticleAttachment> tetherAttachments = new Dictionary<TetherParticleGroup, ObiParticleAttachment>();

        public CachedObiCloth(ObiCloth actor, int id) : base(actor, id)
        {
        }
    }
}

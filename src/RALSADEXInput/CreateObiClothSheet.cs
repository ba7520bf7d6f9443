/*
 * Builds a rectangular Obi cloth from a prebuilt blueprint and can pin named particle groups to
 * scene objects. The base command calls DoCloth from InitializeActor, then caches the actor and
 * calls DoCachedActor, which hands over the attachments collected in tetherAttachments. Each
 * tether entry resolves a target transform, finds the blueprint particle group whose name equals
 * the key's text, and adds a static or dynamic ObiParticleAttachment.
 */
using System.Collections.Generic;
using Obi;
using RALSADEX;
using RALSADEX.Obi;
using UnityEngine;

namespace RALSADEXInput
{
    /// <summary>
    /// Create a cloth sheet simulated by Obi.
    /// The cloth's volume won't distort. In this type of cloth, one dimension is much smaller than the others.
    /// </summary>
    public class CreateObiClothSheet : CreateObiClothCommand
    {
        // An Obi cloth in the shape of a rectangle.
        public ObiClothSheetType sheet_type;

        // Each particle can have a tether to an object.
        public Dictionary<TetherParticleGroup, TetherType> tether_positions = new Dictionary<TetherParticleGroup, TetherType>();

        // Used for locking particles in place.
        private Dictionary<TetherParticleGroup, ObiParticleAttachment> tetherAttachments = new Dictionary<TetherParticleGroup, ObiParticleAttachment>();

        // The kinds of sheet types.
        public enum ObiClothSheetType
        {
            cloth,
            cloth_hd,
            cloth_vhd
        }

        /// <summary>
        /// Runs inside InitializeActor before the mass is computed, so the blueprint assigned here
        /// is the one whose input mesh area sets the cloth's mass.
        /// </summary>
        protected override void DoCloth(ObiCloth cloth)
        {
            ObiManager.Instance.SetClothSheetSolverConstraints(solver_id);
            cloth.clothBlueprint = Resources.Load<ObiClothBlueprint>("Obi/cloth_sheets/" + sheet_type);
            cloth.volumeConstraintsEnabled = false;

            // Tether particles to objects.
            if (tether_positions.Count > 0)
            {
                foreach (var particle in tether_positions.Keys)
                {
                    Transform target;
                    // A tether to the cloth's own ID targets the cloth's transform, because the
                    // cloth is only cached after InitializeActor returns.
                    if (tether_positions[particle].object_id == id)
                    {
                        target = cloth.transform;
                    }
                    else
                    {
                        bool found;
                        var co = SimulationManager.Instance.sceneRoot.GetCachedObject(tether_positions[particle].object_id,
                            out found);
                        if (!found)
                        {
                            SendLogMessages.LogError("Could not find object in cache with ID: " + tether_positions[particle].object_id,
                                this.GetType());
                            // Returning here leaves DoCloth entirely, so tether entries after an
                            // unknown object ID get no attachment.
                            return;
                        }
                        target = co.go.transform;
                    }

                    ObiParticleGroup pg = null;
                    // There is no break, so if several groups share the name, the last one wins.
                    foreach (var g in cloth.blueprint.groups)
                    {
                        if (g.name == particle.ToString())
                        {
                            pg = g;
                        }
                    }

                    if (pg != null)
                    {
                        var attachment = cloth.gameObject.AddComponent<ObiParticleAttachment>();
                        attachment.attachmentType = tether_positions[particle].is_static
                            ? ObiParticleAttachment.AttachmentType.Static
                            : ObiParticleAttachment.AttachmentType.Dynamic;
                        attachment.target = target;
                        attachment.particleGroup = pg;
                        // Collected here and passed to the cached cloth later in DoCachedActor.
                        tetherAttachments.Add(particle, attachment);
                    }
                    else
                    {
                        // A missing group is only logged, and the loop continues with the next
                        // entry.
                        SendLogMessages.LogError("Could not find particle group named: " + particle,
                            this.GetType());
                    }
                }
            }
        }

        protected override void DoCachedActor(CachedObiCloth co)
        {
            // Runs after DoCloth in the base Do, so the dictionary already holds every attachment
            // created there.
            co.tetherAttachments = tetherAttachments;
        }

        protected override ObiClothRendererBase.TangentSpaceUpdateMode GetTangentSpace()
        {
            return ObiClothRendererBase.TangentSpaceUpdateMode.OnDemand;
        }
    }
}

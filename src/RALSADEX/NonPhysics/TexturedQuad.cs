/*
 * Registers quads by their MeshRenderer and frees their texture and material on removal.
 */
using UnityEngine;

namespace RALSADEX.NonPhysics
{
	public class TexturedQuad : NonPhysicsObject<TexturedQuad, MeshRenderer>
	{
		protected override void PreDestroy() 
		{ 
			// The texture is destroyed first, because it is reached through the material.
			Destroy(component.material.mainTexture);
			Destroy(component.material);
		}
	}
}

/*
 * Overrides only the type property to report Tiled; everything else comes unchanged from
 * UISlicedSprite.
 */
using UnityEngine;

/// <summary>
/// Tiled sprite is a glorified buffer of 9-sliced sprites to fill in the specified region.
/// Unlike a repeated texture, the tiles don't need to be in powers of two.
/// </summary>

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{
	public override Type type { get { return Type.Tiled; } }
}

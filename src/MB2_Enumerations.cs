/*
 * Bake output and lightmap UV2 choices; members number from 0 in order.
 */
using UnityEngine;

public enum MB2_OutputOptions
{
	bakeIntoSceneObject,
	bakeMeshAssetsInPlace,	
	bakeIntoPrefab
}

public enum MB2_LightmapOptions {
	preserve_current_lightmapping,
	ignore_UV2,
	copy_UV2_unchanged,
	generate_new_UV2_layout
}

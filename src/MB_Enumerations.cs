 /// <summary>
 /// Bake enums for source objects, output target and renderer type, numbered from 0.
 /// </summary>
 public enum MB_ObjsToCombineTypes
 {
 	prefabOnly, sceneObjOnly, dontCare
 }
 
 public enum MB_OutputOptions
 {
 	bakeIntoPrefab, bakeMeshsInPlace, bakeTextureAtlasesOnly, bakeIntoSceneObject
 }
 
 public enum MB_RenderType
 {
 	meshRenderer, skinnedMeshRenderer
 }

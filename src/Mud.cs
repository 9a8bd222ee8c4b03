/*
 * Every frameSkip physics steps, paints a 10 by 10 block into the normal map of a surface it
 * collides with. The ray runs from the other collider to the first contact point, and the block
 * goes at the hit UV, moved in from the texture's right and top edges so that it fits; a surface
 * with no normal map is left as it is.
 */
using UnityEngine;

public class Mud : MonoBehaviour {
	public Color[]	colors;
	private int frame		 = 0;
	public int frameSkip = 10;

	void Start()
	{
		// The 100 colors fill a 10x10 block row by row: columns 0, 1, 8 and 9 are black and the
		// middle six are magenta.
		colors = new Color[100];

		for(int i = 0; i < colors.Length; ++i)
		{
			if(i % 10 == 8 || i % 10 == 9)
				colors[i] = Color.black;
			else if(i % 10 == 0 || i % 10 == 1)
				colors[i] = Color.black;
			else
				colors[i] = Color.magenta;
		}
	}

	void FixedUpdate()
	{
		frame++;
	}

	void OnCollisionStay(Collision col)
	{
		if(frame % frameSkip == 0 )
		{
			RaycastHit hit;
			Ray ray = new Ray(col.collider.transform.position, col.contacts[0].point - col.collider.transform.position);
	
			if(Physics.Raycast(ray, out hit))
			{
				Renderer r = hit.collider.renderer;
				if(r != null)
				{
					Texture2D tex = r.material.GetTexture("_BumpMap") as Texture2D;		
					if(tex == null)
						return;
	
					Vector2 pixelUV = hit.textureCoord;
					pixelUV.x *= tex.width;
					pixelUV.y *= tex.height;
	
					Debug.Log("UV: " + pixelUV.x);
	
					tex.SetPixels(Mathf.Min((int)pixelUV.x, tex.width - 10), Mathf.Min((int)pixelUV.y, tex.height - 10), 10, 10, colors);
					tex.Apply();              
				}
			}
		}
	}
}

/*
 * Keeps two fixed pools of ten particle systems, one cloned from sparkPrefab and one from
 * dirtPrefab, all parented under this object in Start. When this body hits something at a relative
 * speed above 0.65, the first contact point picks a pool by the other object's layer: 28 for
 * sparks, 27 for dirt. The first stopped system in that pool is moved to the contact point, turned
 * so its up axis follows the surface normal, and played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Spark_Controller : MonoBehaviour
{
	public Transform sparkPrefab;

	public Transform dirtPrefab;

	private List<ParticleSystem> sparksPS = new List<ParticleSystem>();

	private List<ParticleSystem> dirtsPS = new List<ParticleSystem>();

	private List<Transform> sparksTransforms = new List<Transform>();

	private List<Transform> dirtsTransforms = new List<Transform>();

	private void Start()
	{
		// Start must run before any collision, because the pools stay empty until these loops fill
		// them. Each prefab needs a ParticleSystem on its root.
		for (int i = 0; i < 10; i++)
		{
			Transform spark = UnityEngine.Object.Instantiate(this.sparkPrefab) as Transform;
			spark.parent = base.transform;
			this.sparksTransforms.Add(spark);
			this.sparksPS.Add(spark.GetComponent<ParticleSystem>());
		}
		for (int j = 0; j < 10; j++)
		{
			Transform dirt = UnityEngine.Object.Instantiate(this.dirtPrefab) as Transform;
			dirt.parent = base.transform;
			this.dirtsTransforms.Add(dirt);
			this.dirtsPS.Add(dirt.GetComponent<ParticleSystem>());
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Slower impacts, and objects on any other layer, show no effect.
		if (collision.relativeVelocity.magnitude > 0.65f)
		{
			if (collision.gameObject.layer == 28)
			{
				ContactPoint contact = collision.contacts[0];
				Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
				Vector3 point = contact.point;
				for (int i = 0; i < this.sparksTransforms.Count; i++)
				{
					// If all ten systems are still playing, this impact shows nothing. Systems are
					// reused from the pool, not created per hit.
					if (this.sparksPS[i].isStopped)
					{
						this.sparksPS[i].Play();
						this.sparksTransforms[i].rotation = rotation;
						this.sparksTransforms[i].position = point;
						break;
					}
				}
			}
			else if (collision.gameObject.layer == 27)
			{
				ContactPoint contact = collision.contacts[0];
				Quaternion rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);
				Vector3 point = contact.point;
				for (int j = 0; j < this.dirtsTransforms.Count; j++)
				{
					if (this.dirtsPS[j].isStopped)
					{
						this.dirtsPS[j].Play();
						this.dirtsTransforms[j].rotation = rotation;
						this.dirtsTransforms[j].position = point;
						break;
					}
				}
			}
		}
	}
}

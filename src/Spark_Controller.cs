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
			Transform transform = UnityEngine.Object.Instantiate(this.sparkPrefab) as Transform;
			transform.parent = base.transform;
			this.sparksTransforms.Add(transform);
			this.sparksPS.Add(transform.GetComponent<ParticleSystem>());
		}
		for (int j = 0; j < 10; j++)
		{
			Transform transform1 = UnityEngine.Object.Instantiate(this.dirtPrefab) as Transform;
			transform1.parent = base.transform;
			this.dirtsTransforms.Add(transform1);
			this.dirtsPS.Add(transform1.GetComponent<ParticleSystem>());
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Slower impacts, and objects on any other layer, show no effect.
		if (collision.relativeVelocity.magnitude > 0.65f)
		{
			if (collision.gameObject.layer == 28)
			{
				ContactPoint item = collision.contacts[0];
				Quaternion quaternion = Quaternion.FromToRotation(Vector3.up, item.normal);
				Vector3 point = item.point;
				for (int i = 0; i < this.sparksTransforms.Count; i++)
				{
					// If all ten systems are still playing, this impact shows nothing. Systems are
					// reused from the pool, not created per hit.
					if (this.sparksPS[i].isStopped)
					{
						this.sparksPS[i].Play();
						this.sparksTransforms[i].rotation = quaternion;
						this.sparksTransforms[i].position = point;
						break;
					}
				}
			}
			else if (collision.gameObject.layer == 27)
			{
				ContactPoint contactPoint = collision.contacts[0];
				Quaternion quaternion1 = Quaternion.FromToRotation(Vector3.up, contactPoint.normal);
				Vector3 point1 = contactPoint.point;
				for (int j = 0; j < this.dirtsTransforms.Count; j++)
				{
					if (this.dirtsPS[j].isStopped)
					{
						this.dirtsPS[j].Play();
						this.dirtsTransforms[j].rotation = quaternion1;
						this.dirtsTransforms[j].position = point1;
						break;
					}
				}
			}
		}
	}
}

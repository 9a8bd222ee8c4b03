// Scene-referenced prefabs: the spark and dirt bursts that the trucks' Spark_Controller clones
// into its pools, each a stopped particle system.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class Effects
	{
		static Transform spark, dirt;

		public static Transform Spark { get { return spark ?? (spark = Burst("Spark")); } }

		public static Transform Dirt { get { return dirt ?? (dirt = Burst("Dirt Spray")); } }

		static Transform Burst(string name)
		{
			GameObject go = Obj(name, Host.AssetRoot);
			go.Add<ParticleSystem>();
			return go.transform;
		}
	}
}

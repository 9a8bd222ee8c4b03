// Scene-referenced prefabs: the spark and dirt bursts that the trucks' Spark_Controller clones
// into its pools, each a stopped particle system (the spark also marked by Sparks).
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class Effects
	{
		static Transform spark, dirt;

		public static Transform Spark { get { return spark ?? (spark = Burst("Spark", true)); } }

		public static Transform Dirt { get { return dirt ?? (dirt = Burst("Dirt Spray", false)); } }

		static Transform Burst(string name, bool sparks)
		{
			GameObject go = Obj(name, Host.AssetRoot);
			go.Add<ParticleSystem>();
			if (sparks)
				go.Add<Sparks>();
			return go.transform;
		}
	}
}

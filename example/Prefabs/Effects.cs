// Scene-referenced prefabs: the spark and dirt bursts that the trucks' Spark_Controller clones
// into its pools, each a stopped particle system that plays once for half a second (the spark also
// marked by Sparks).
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
			ParticleSystem burst = go.Add<ParticleSystem>();
			burst.loop = false;
			burst.duration = 0.5f;
			if (sparks)
				go.Add<Sparks>();
			return go.transform;
		}
	}
}

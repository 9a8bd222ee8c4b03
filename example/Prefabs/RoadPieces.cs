// Scene-referenced prefabs: the road pieces of the menu's endless road, which AutoTrack clones and
// chains. Each piece runs 40 units toward +z from its Begin marker to its End marker, where the
// next piece is hung; its Road Gate, a trigger across the road, tells AutoTrackCollider when the
// truck's Gate Triggerer crosses. Road, verge and rocks share the three materials that AutoTrack
// retextures for the selected level.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class RoadPieces
	{
		public const float Length = 40f;

		public static readonly Material Road = Mat("Road");
		public static readonly Material Side = Mat("Side");
		public static readonly Material Rock = Mat("Rock");

		static List<Transform> pieces;

		static Transform Make(string name, float rise, float speed)
		{
			GameObject root = Obj(name, Host.AssetRoot);
			AutoTrackPiece piece = root.Add<AutoTrackPiece>();
			piece.Begin = Obj("Begin", root).transform;
			piece.End = Obj("End", root).At(0f, rise, Length).transform;

			GameObject road = Obj("Road", root).At(0f, rise / 2f - 0.5f, Length / 2f);
			Box(road, 8f, 1f, Length);
			road.Add<MeshRenderer>().sharedMaterial = Road;
			Obj("Verge", root).Add<MeshRenderer>().sharedMaterial = Side;
			Obj("Rocks", root).Add<MeshRenderer>().sharedMaterial = Rock;

			GameObject gate = Obj("Road Gate", root).OnLayer(Track.IgnoreRaycast).At(0f, 1f, Length / 2f);
			piece.next = Box(gate, 8f, 4f, 1f);
			piece.next.isTrigger = true;
			gate.Add<AutoTrackCollider>().speed = speed;
			return root.transform;
		}

		/// <summary>The three pieces: level, rising and falling road, each setting its own speed.</summary>
		public static List<Transform> All()
		{
			if (pieces == null)
				pieces = new List<Transform> { Make("Road Straight", 0f, 0.7f), Make("Road Rise", 2f, 0.9f), Make("Road Dip", -2f, 0.5f) };
			return new List<Transform>(pieces);
		}
	}
}

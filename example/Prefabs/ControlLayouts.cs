// Scene-referenced prefabs: the ten touch-control sets (five layouts, each for the right and the
// left hand), each with its Throttle and Brake sliders, which Controls spawns.
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class ControlLayouts
	{
		static GameObject[] sets;

		static GameObject Set(string name, bool left)
		{
			GameObject set = Obj(name, Host.AssetRoot);
			float side = left ? -1f : 1f;
			Slider(set, "Throttle").gameObject.At(500f * side, -200f, 0f).Add<SliderJoystick>().typeOfControl = SliderJoystick.ControlType.Throttle;
			Slider(set, "Brake").gameObject.At(-500f * side, -200f, 0f).Add<SliderJoystick>().typeOfControl = SliderJoystick.ControlType.Brake;
			return set;
		}

		/// <summary>Hands the ten sets to a Controls, as the editor wires them.</summary>
		public static void Wire(Controls controls)
		{
			if (sets == null)
			{
				sets = new GameObject[10];
				string[] layouts = { "Bottom", "Side By Side", "Split", "Stacked", "Devs Choice" };
				for (int i = 0; i < 5; i++)
				{
					sets[2 * i] = Set(layouts[i] + " Left", true);
					sets[2 * i + 1] = Set(layouts[i] + " Right", false);
				}
			}
			controls.bottomLeft = sets[0];
			controls.bottomRight = sets[1];
			controls.sideBySideLeft = sets[2];
			controls.sideBySideRight = sets[3];
			controls.splitLeft = sets[4];
			controls.splitRight = sets[5];
			controls.stackedLeft = sets[6];
			controls.stackedRight = sets[7];
			controls.devsChoiceLeft = sets[8];
			controls.devsChoiceRight = sets[9];
		}
	}
}

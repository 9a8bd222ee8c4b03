// The race's cameras, the screenshot, the small pieces and the track's extras.
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	public class EffectsSceneTests
	{
		static float Height(Game game)
		{
			return (float)game.Static("SmoothFollowStatic", "targetHeight");
		}

		[Fact]
		public void TheMainCameraFollowsTheTruckLeadingAndDrawingBackWithSpeedAndDragsRaiseItUnlessPaused()
		{
			using (Game game = Race.Run())
			{
				dynamic camera = game.Find("Main Camera").transform, target = game.Find("Camera Target").transform;
				Assert.Equal(0f, (float)camera.position.x, 2);
				Assert.Equal(-10f, (float)camera.position.z, 1);

				game.Run("velocity \"Vehicle Holder\" 0 0 20\nwait 3");
				Assert.InRange((float)target.position.z, 4f, 4.4f);
				dynamic behind = target.position - camera.position;
				Assert.InRange(Math.Sqrt(behind.x * behind.x + behind.z * behind.z), 14.5, 15);
				Assert.InRange((float)camera.eulerAngles.y, 24f, 26f);

				game.Run("drag 640 360 0 -10");
				Assert.Equal(6.6f, Height(game), 4);
				game.Run("tap Pause\ndrag 640 360 0 -10\ntap Resume\nwait 0.1");
				Assert.Equal(6.6f, Height(game), 4);
				game.Run("drag 640 360 0 10\ndrag 100 360 0 -10");
				Assert.Equal(5f, Height(game), 4);
				// The touch area is the screen's upper part, above the pedals.
				game.Run("drag 640 200 0 -10");
				Assert.Equal(5f, Height(game), 4);
				game.Run("drag 640 500 0 -10");
				Assert.Equal(6.6f, Height(game), 4);
			}
		}

		[Fact]
		public void InHelmetModeTheHelmetCameraTakesOverTwoSecondsAfterTheTruckIsPlacedUntilTheFinish()
		{
			using (Game game = Race.Menu())
			{
				game.SetStatic("GameManager", "HelmetMode", 1);
				Race.Load(game).Run("wait 1.5");
				dynamic main = game.Find("Main Camera"), helmet = game.Component("Helmet", "HelmtCam").helmetCam.gameObject;
				Assert.False((bool)helmet.activeSelf);
				game.Run("wait 1");
				Assert.True((bool)helmet.activeSelf);
				Assert.False((bool)main.activeSelf);
				Assert.Equal(25f, (float)game.Component("Helmet", "UnityEngine.ConfigurableJoint").lowAngularXLimit.spring);

				game.Run("tap Go\nwait 4.6\nenter FinishGate \"Gate Triggerer\"");
				Assert.True((bool)main.activeSelf);
				Assert.False((bool)helmet.activeSelf);
			}
		}

		[Fact]
		public void TheTuningViewFitsItsMarkersFollowsAPivotThatDragsTurnAndTheShadowCameraSwapsTheBodysMaterial()
		{
			using (Game game = Race.Enter())
			{
				game.Run("tap Tune\nwait 0.5");
				dynamic view = game.Component("Truck View Camera", "UnityEngine.Camera");
				Assert.Equal(new[] { 0.25f, 0.25f, 0.25f, 0.5f }, new[] { (float)view.rect.x, (float)view.rect.y, (float)view.rect.width, (float)view.rect.height }.Select(v => (float)Math.Round(v, 4)));
				Assert.Equal(0.5f, (float)view.orthographicSize, 4);

				dynamic pivot = game.Find("Truck View").transform;
				game.Run("drag 640 360 50 0\nwait 1");
				Assert.InRange((float)pivot.eulerAngles.y, 189f, 190.01f);
				dynamic toPivot = (pivot.position - view.transform.position).normalized;
				Assert.Equal(1f, (float)game.Call("UnityEngine.Vector3", "Dot", view.transform.forward, toPivot), 4);

				dynamic body = game.Component("Body", "UnityEngine.MeshRenderer"), shadowCamera = game.Find("Shadow Camera");
				shadowCamera.SendMessage("OnPreCull");
				Assert.Equal("character shadow", (string)body.sharedMaterial.name);
				shadowCamera.SendMessage("OnPostRender");
				Assert.Equal("Stock Body", (string)body.sharedMaterial.name);
			}
		}

		[Fact]
		public void SWritesTheRenderAsAPngAtTheScriptsSizeAndAudioPausesWhileTimeIsScaled()
		{
			using (Game game = Race.Run())
			{
				// The first shot makes the screenshots folder where there is none yet.
				Directory.Delete(Path.Combine(game.Data, "data", "screenshots"), true);
				string shown = game.Run("key S");
				string file = shown.Split('\n').First(l => l.StartsWith("Took screenshot to: ")).Substring(20).Trim();
				Assert.Equal(Path.Combine(game.Data, "data", "screenshots"), Path.GetDirectoryName(file));
				byte[] png = File.ReadAllBytes(file);
				Func<int, int> word = at => png[at] << 24 | png[at + 1] << 16 | png[at + 2] << 8 | png[at + 3];
				Assert.Equal(new[] { 3840, 2160 }, new[] { word(16), word(20) });

				Func<bool> paused = () => (bool)game.Type("UnityEngine.AudioListener").GetProperty("pause").GetValue(null);
				Assert.False(paused());
				game.Run("tap Pause\nwait 0.1");
				Assert.True(paused());
				game.Run("tap Resume\nwait 0.1");
				Assert.False(paused());
			}
		}

		[Fact]
		public void TheDebugLogRepeatsItsMessagesEachFrameAndTheValueTesterShowsItsValue()
		{
			using (Game game = Race.Run())
			{
				((dynamic)game.Static("DebugMain", "Messages")).Add("gear 2");
				Assert.Equal(3, game.Run("wait 0.1").Split('\n').Count(l => l.Trim() == "gear 2"));
				dynamic text = game.Component("Value Tester", "UnityEngine.GUIText");
				Assert.Equal("0", (string)text.text);
				game.Find("Value Tester").SendMessage("Display", 42);
				game.Run("wait 0.04");
				Assert.Equal("42", (string)text.text);
			}
		}

		[Fact]
		public void ADragOnThePaintPanelsHuePickerSendsTheHueToItsSiblingsAndTheReceiverKeepsTheColour()
		{
			using (Game game = new Game())
			{
				game.Run("wait 4\ntap Continue\ntap \"Time Trials\"\ndrag 640 547 0 0");
				Assert.Equal(0.5f, (float)game.Component("Colour Box", "ColorPickerBox").color.h, 3);
				dynamic colour = Inside.Field(game.Component("Colour", "ExampleColorReceiver"), "color");
				Assert.Equal(new[] { 0f, 1f, 1f }, new[] { (float)colour.r, (float)colour.g, (float)colour.b }.Select(v => (float)Math.Round(v, 2)));
			}
		}

		[Fact]
		public void MudUnderATyreThatTouchedItDentsItsColliderFollowsAFrameLaterAndItsBumpMapIsPainted()
		{
			using (Game game = Race.Run())
			{
				dynamic filter = game.Component("Mud", "UnityEngine.MeshFilter"), collider = game.Component("Mud", "UnityEngine.MeshCollider");
				game.Run("move \"Rear Left Wheel\" 0.3 0.6 30.2\nhit Mud \"Rear Left Wheel\" 1");
				float dent = ((Array)filter.mesh.vertices).Cast<dynamic>().Min(v => (float)v.y);
				Assert.InRange(dent, -0.3f, -0.1f);
				Assert.Equal(0f, (float)collider.sharedMesh.bounds.min.y);
				game.Run("wait 0.04");
				Assert.True((float)collider.sharedMesh.bounds.min.y <= dent);

				// The mud paints every tenth physics step that the tyre stays on it.
				game.Run(string.Join("\n", Enumerable.Repeat("hit Mud \"Rear Left Wheel\" 1", 10)));
				dynamic bumps = game.Component("Mud", "UnityEngine.MeshRenderer").material.GetTexture("_BumpMap");
				Assert.Equal("RGBA(1.000, 0.000, 1.000, 1.000)", bumps.GetPixel(35, 35).ToString());
				Assert.Equal("RGBA(0.000, 0.000, 0.000, 1.000)", bumps.GetPixel(33, 33).ToString());
				Assert.Equal("RGBA(0.000, 0.000, 0.000, 0.000)", bumps.GetPixel(32, 32).ToString());

				// A surface with no bump map is left as it is.
				game.Component("Mud", "UnityEngine.MeshRenderer").material.SetTexture("_BumpMap", null);
				Assert.DoesNotContain("Mud", game.Run(string.Join("\n", Enumerable.Repeat("hit Mud \"Rear Left Wheel\" 1", 10))));

				// A tyre that is gone no longer dents: a repair high above the mud sets the truck
				// down, and only the old wheel's place comes to lie just over the mud.
				game.Run("move \"Vehicle Holder\" 0 5 33\nmove \"Rear Left Wheel\" 3 4.5 31.5\ntap Repair\nwait 0.1");
				Func<float[]> heights = () => ((Array)filter.mesh.vertices).Cast<dynamic>().Select(v => (float)v.y).ToArray();
				float[] shape = heights();
				game.Run("wait 0.5");
				Assert.Equal(shape, heights());
			}
		}

		[Fact]
		public void InsideTheEasterEggAreaATouchOnASignOpensItsPage()
		{
			using (Game game = Race.Run())
			{
				Assert.DoesNotContain("open:", game.Run("touch Old"));
				game.Run("enter \"Easter Egg\" \"Gate Triggerer\"");
				Assert.Contains("open: http://www.studio.example/old", game.Run("touch Old"));
				Assert.Contains("open: http://www.studio.example\n", game.Run("touch Home").Replace("\r", ""));
				Assert.Contains("open: http://www.studio.example/future", game.Run("touch Future"));
				game.Run("exit \"Easter Egg\" \"Gate Triggerer\"");
				Assert.DoesNotContain("open:", game.Run("touch Future"));
			}
		}

		[Fact]
		public void TheTracksSceneryStreamsSpinsLoopsScalesAndHidesAndTheFirstSectionsEndShowsItsStopper()
		{
			using (Game game = Race.Run())
			{
				Assert.Equal("ActiveLevel", (string)game.Find("Backdrop(Clone)").transform.parent.name);
				Assert.Equal("Loop", game.Component("Flag", "UnityEngine.Animation")["idle"].wrapMode.ToString());
				Assert.Throws<System.Reflection.TargetInvocationException>(() => game.Find("Editor Markers"));
				dynamic section = game.Find("First Section").transform;
				Assert.Equal(new[] { 1.001f, 1f, 1f }, new[] { (float)section.localScale.x, (float)section.localScale.y, (float)section.localScale.z });
				game.Run("key F");
				Assert.Equal(1.000001f, (float)section.localScale.y);

				dynamic blades = game.Find("Blades").transform;
				float before = (float)blades.localEulerAngles.z;
				game.Run("wait 0.2");
				Assert.InRange(((float)blades.localEulerAngles.z - before + 360f) % 360f, 8f, 20f);

				game.Run("enter \"End Of First Section\" \"Gate Triggerer\"");
				Assert.True((bool)game.Find("Section Stopper").activeSelf);
				Assert.Equal("First Section", (string)game.Find("First Section").name);
			}
		}

		[Fact]
		public void OnALowMemoryDeviceTheFirstSectionsEndFreesTheSection()
		{
			using (Game game = Race.Menu())
			{
				game.SetStatic("UnityEngine.SystemInfo", "systemMemorySize", 256);
				Race.Load(game).Run("wait 0.3\nenter \"End Of First Section\" \"Gate Triggerer\"");
				Assert.True((bool)game.Find("Section Stopper").activeSelf);
				Assert.Throws<System.Reflection.TargetInvocationException>(() => game.Find("First Section"));
			}
		}
	}
}

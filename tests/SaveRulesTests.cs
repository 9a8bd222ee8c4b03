// The rules the saving and naming rest on, through the game's own static code.
using System.Globalization;
using Xunit;

namespace Tests
{
	public class SaveRulesTests
	{
		[Fact]
		public void OptionsAndTuningComeBackFromTheirFileOnTheNextStartOnADeviceWithDecimalCommas()
		{
			string data;
			// The game runs in this process, so replacing the current culture with one that uses a
			// decimal comma makes the game's own float formatting and parsing use it.
			CultureInfo device = CultureInfo.CurrentCulture, comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			CultureInfo.CurrentCulture = comma;
			try
			{
				using (Game first = new Game())
				{
					// The second Game is started on the first one's data folder, so it reads what
					// the first one saved.
					data = first.Data;
					// music, sfx, layout Stacked, left hand, graphics off, pro mode on, helmet on
					first.Call("SaveManager", "SetOptions", 0.25f, 0.75f, 3, 1, 0, 1, 1);
					// Fractional values such as 450.5 and 12.25 only read back exactly if writing
					// and reading agree on the separator.
					first.Call("SaveManager", "SetTuning", 2, 3, 1, 450.5f, 12.25f, 300f, 8.5f);
				}
				using (Game second = new Game(data))
				{
					dynamic options = second.Call("SaveManager", "GetOptions");
					Assert.Equal(0.25f, (float)options.musicVolume);
					Assert.Equal(0.75f, (float)options.sfxVolume);
					Assert.Equal("Stacked", options.controlLayout.ToString());
					Assert.Equal("Left", options.handedness.ToString());
					Assert.Equal("Off", options.gfxMode.ToString());
					Assert.Equal("On", options.proMode.ToString());
					Assert.Equal("On", options.helmetMode.ToString());
					dynamic tuning = second.Call("SaveManager", "GetTuning", 2, 3, 1);
					Assert.Equal(new[] { 450.5f, 12.25f, 300f, 8.5f }, new[] { (float)tuning.frontStiffness, (float)tuning.frontDampening, (float)tuning.rearStiffness, (float)tuning.rearDampening });
				}
			}
			finally
			{
				// The culture is put back even when an assert fails, so later tests in the process
				// are not affected.
				CultureInfo.CurrentCulture = device;
			}
		}

		[Fact]
		public void HighScoresKeepTheBestThreeInOrder()
		{
			using (Game game = new Game())
			{
				// The list keeps the three lowest times in ascending order: 100, 90, 95 give 90,
				// 95, 100; then 80 pushes out 100; 120 is too slow to enter.
				foreach (float time in new[] { 100f, 90f, 95f, 80f, 120f })
					game.Call("SaveManager", "SetHighScoreInfo", 3, 2, time);
				float[] best = (float[])game.Call("SaveManager", "GetHighScoreInfo", 3, 2);
				Assert.Equal(new[] { 80f, 90f, 95f }, best);
				// A track with no saved times gives -1 in each slot.
				Assert.Equal(new[] { -1f, -1f, -1f }, (float[])game.Call("SaveManager", "GetHighScoreInfo", 3, 1));
			}
		}

		[Fact]
		public void TrackNamesReadOutWithTheStepFirst()
		{
			// These statics are set directly on the game's types, with no Game running.
			GameManager.SelectedLevel = Levels.England;
			GameManager.SelectedTrack = 2;
			Assert.Equal("King_of_the_Valleys_2", GameManager.GetSelectedTrackName(false));
			Assert.Equal("2_-_King_of_the_Valleys", GameManager.GetSelectedTrackName(true));
			GameManager.SelectedLevel = Levels.KOH;
			GameManager.SelectedTrack = 1;
			// KOH 1 is named without a step number, even when the step is asked for first.
			Assert.Equal("Outer_Limits_Short", GameManager.GetSelectedTrackName(true));
		}

		[Theory]
		[InlineData(75.5f, "1:15.500")]
		[InlineData(600f, "10:00.000")]
		[InlineData(3700f, "1:40.000")]
		public void TimesShowAsMinutesSecondsAndMilliseconds(float seconds, string shown)
		{
			// Minutes wrap at 60 and hours are not shown: 3700 s is 61 min 40 s and reads
			// "1:40.000".
			Assert.Equal(shown, Utilities.CalcTimeString(seconds));
		}
	}
}

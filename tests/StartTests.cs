// The start: boot from the splash to the menu, the content feeds, the sign-in prompt.
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void BootGoesFromTheSplashToTheMenuAndRestoresTheLastChoices()
		{
			string data;
			using (Game first = new Game())
			{
				// The data folder is kept so that the second boot restores what the first one
				// saved.
				data = first.Data;
				// The logo's four corners fly in, then all four go.
				string shown = first.Run("wait 1.5");
				dynamic logo = first.Component("Logo", "ULTRA4logoTween");
				Assert.False((bool)logo.bottomRight.gameObject.activeSelf || (bool)logo.topLeft.gameObject.activeSelf);
				// By 4 s in all, the splash has given way to the main menu and its welcome.
				shown += first.Run("wait 2.5");
				Assert.True(shown.IndexOf("scene: Splash") < shown.IndexOf("scene: MainMenu"));
				Assert.Contains("UI Root/Intro/Welcome", first.Look().Keys);
				// England, track 2, Modified, paint 2; music at 0.3, sfx 0.8, Bottom, left hand
				first.Call("SaveManager", "SetLastLevelAndTruckPlayed", 3, 2, 1, 2);
				// The arguments are music, sfx, layout (2), handedness (1), graphics, pro mode and
				// helmet, as in the save rules test.
				first.Call("SaveManager", "SetOptions", 0.3f, 0.8f, 2, 1, 1, 0, 0);
			}
			using (Game second = new Game(data))
			{
				// Four seconds bring up the menu, and one more lets the status tickers fill in.
				second.Run("wait 4\nwait 1");
				var screen = second.Look("Status");
				Assert.Contains("MODIFIED", screen["UI Root/Status/Vehicle Ticker"]);
				Assert.Contains("ENGLAND", screen["UI Root/Status/Level Ticker"]);
				Assert.Contains("KING OF", screen["UI Root/Status/Track Ticker"]);
				Assert.Equal(0.3f, (float)second.Component("Menu Music", "UnityEngine.AudioSource").volume);
				Assert.Equal("Left", second.Static("ControlsManager", "Handedness").ToString());
				Assert.Equal(2, (int)second.Static("VehicleManager", "SelectedSkin"));
				Assert.Contains("quit", second.Run("key Escape"));
				var saved = second.Saved();
				// A first start unlocks the stock truck, one Stampede track and all eight Baja
				// tracks.
				Assert.Equal("1", saved["StockUnlock"]);
				Assert.Equal("0", saved["ModifiedUnlock"]);
				Assert.Equal("1", saved["StampedeUnlocks"]);
				Assert.Equal("8", saved["BajaUnlocks"]);
			}
		}

		static string Bundled(string name)
		{
			// The XML files bundled with the game are copied under Resources in the test output,
			// so they can be compared with what the game loaded.
			return File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", name + ".xml"));
		}

		[Fact]
		public void OfflineTheBundledContentIsUsedAndTheCachedBillboardsLoad()
		{
			// A fresh data folder is made; a throwaway Game is started there only to encode the
			// PNG with the game's Texture2D.
			string data = Directory.CreateTempSubdirectory("game-").FullName;
			byte[] png;
			using (Game maker = new Game(data))
				png = MakePng(maker, 3, 2);
			// The file name ends in the image version, 1 here, as served billboards are saved as
			// billboard1-4.png once ImageVersion is 4.
			File.WriteAllBytes(Path.Combine(data, "billboard1-1.png"), png);
			using (Game game = new Game(data))
			{
				game.Run("wait 1");
				Assert.Equal(Bundled("TimeTrialsTimes"), game.Static("GameManager", "TimeTrialsParTimes"));
				Assert.Equal(Bundled("CareerSeason2Times"), game.Static("GameManager", "Season2ParTimes"));
				dynamic news = game.Static("DynamicContentManager", "newsItems");
				Assert.Equal("WIN ALL THREE SEASONS TO UNLOCK THE TWO-SEATER.", news[2]);
				Assert.Equal(6, (int)((dynamic)game.Static("DynamicContentManager", "tipsItems")).Count);
				dynamic billboard = game.Static("Example.Billboards", "First");
				Assert.Equal(3, (int)billboard.mainTexture.width);
				// There is no cached file for the second billboard, so it gets no texture offline.
				Assert.Null(((dynamic)game.Static("Example.Billboards", "Second")).mainTexture);
			}
		}

		static byte[] MakePng(Game game, int width, int height)
		{
			dynamic texture = System.Activator.CreateInstance(game.Type("UnityEngine.Texture2D"), width, height);
			return texture.EncodeToPNG();
		}

		[Fact]
		public void ServedContentReplacesTheBundledAndNewBillboardsAreCached()
		{
			using (WebServer web = new WebServer())
			{
				string data;
				// Only news, par times and version are served, so the tips fall back to the
				// bundled copy.
				web.Text("/NewsItems.xml", "<News><Item><Text>Served news</Text><Link>http://news.example/served</Link></Item></News>");
				web.Text("/TimeTrialsTimes.xml", Bundled("TimeTrialsTimes").Replace("<Stampede_1><Gold>150</Gold>", "<Stampede_1><Gold>111</Gold>"));
				web.Text("/version.txt", "4");
				using (Game game = new Game(null, web.Base))
				{
					data = game.Data;
					// The billboards are added after the Game is made but before any time runs, in
					// time for its first fetch.
					web.Files["/billboard1.png"] = MakePng(game, 5, 5);
					web.Files["/billboard2.png"] = MakePng(game, 6, 6);
					game.Run("wait 1");
					// Served news text is shown upper-cased.
					Assert.Equal(new[] { "SERVED NEWS" }, ((System.Collections.Generic.IEnumerable<string>)game.Static("DynamicContentManager", "newsItems")).ToArray());
					Assert.Contains("<Gold>111</Gold>", (string)game.Static("GameManager", "TimeTrialsParTimes"));
					Assert.Equal(Bundled("Tips"), game.Static("DynamicContentManager", "TipsText"));
					Assert.Equal(6, (int)((dynamic)game.Static("Example.Billboards", "Second")).mainTexture.width);
					// The served version.txt is saved as ImageVersion and used in the cached file
					// names.
					Assert.Equal(4, game.PrefInt("ImageVersion"));
				}
				Assert.True(File.Exists(Path.Combine(data, "billboard1-4.png")));
				Assert.True(File.Exists(Path.Combine(data, "billboard2-4.png")));
				// With the images gone from the server, the later start must take its billboards
				// from the cache.
				web.Files.Remove("/billboard1.png");
				web.Files.Remove("/billboard2.png");
				using (Game later = new Game(data, web.Base))
				{
					later.Run("wait 1");
					Assert.Equal(5, (int)((dynamic)later.Static("Example.Billboards", "First")).mainTexture.width);
				}
			}
		}

		[Fact]
		public void OfflineTheCompanyPanelShowsWithoutTheSignInPrompt()
		{
			using (Game game = new Game())
			{
				game.Run("wait 0.1");
				var screen = game.Look("Sign In");
				Assert.Contains("Sign In/Company/Presents", screen.Keys);
				Assert.DoesNotContain("Sign In/Sign In Prompt/Question", screen.Keys);
			}
		}

		[Fact]
		public void OnlineTheSignInPromptAsksAndYesSignsIn()
		{
			using (WebServer web = new WebServer())
			using (Game game = new Game(null, web.Base))
			{
				game.Run("wait 0.1");
				var screen = game.Look("Sign In");
				Assert.Contains("Sign In/Sign In Prompt/Question", screen.Keys);
				Assert.DoesNotContain("Sign In/Company/Presents", screen.Keys);
				// Tapping Yes logs the sign-in request, swaps the prompt for the company panel,
				// and saves WantsGPGS as 1.
				Assert.Contains("gpgs: authenticate", game.Run("tap Yes"));
				screen = game.Look("Sign In");
				Assert.Contains("Sign In/Company/Presents", screen.Keys);
				Assert.DoesNotContain("Sign In/Sign In Prompt/Question", screen.Keys);
				Assert.Equal(1, game.PrefInt("WantsGPGS"));
			}
		}

		[Fact]
		public void NoOnlyHidesTheSignInPrompt()
		{
			using (WebServer web = new WebServer())
			using (Game game = new Game(null, web.Base))
			{
				game.Run("wait 0.1");
				Assert.DoesNotContain("gpgs: authenticate", game.Run("tap No"));
				var screen = game.Look("Sign In");
				Assert.Contains("Sign In/Company/Presents", screen.Keys);
				Assert.DoesNotContain("Sign In/Sign In Prompt/Question", screen.Keys);
				// No writes nothing, so the WantsGPGS key stays absent.
				Assert.False((bool)game.Call("UnityEngine.PlayerPrefs", "HasKey", "WantsGPGS"));
			}
		}
	}
}

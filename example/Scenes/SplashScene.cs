// The Splash scene (build index 0): the content loader that outlives it, the splash timer, the
// logo tween with its loading object, the sign-in prompt and the game services start-up.
using System.Collections.Generic;
using UnityEngine;
using static Example.Build;

namespace Example
{
	public static class SplashScene
	{
		/// <summary>The content feeds live on a placeholder web host; GAME_WEB sends them here.</summary>
		public const string Web = "http://content.example/";

		public static void Build()
		{
			Camera("Main Camera", null, "MainCamera");

			DynamicContentLoader loader = Obj("DynamicContentLoader").Add<DynamicContentLoader>();
			loader.versionUrl = Web + "version.txt";
			loader.newsTickerUrl = Web + "NewsItems.xml";
			loader.season1TimesUrl = Web + "CareerSeason1Times.xml";
			loader.season2TimesUrl = Web + "CareerSeason2Times.xml";
			loader.season3TimesUrl = Web + "CareerSeason3Times.xml";
			loader.timeTrialsTimesUrl = Web + "TimeTrialsTimes.xml";
			loader.tipsUrl = Web + "Tips.xml";
			loader.localBillboardBaseName = "billboard";
			loader.webBillboardUrls = new List<string> { Web + "billboard1.png", Web + "billboard2.png" };
			loader.billboardMaterials = new List<Material> { Billboards.First, Billboards.Second };

			Obj("Splash").Add<Splash>();

			GameObject logo = Panel("Logo");
			ULTRA4logoTween tween = logo.Add<ULTRA4logoTween>();
			tween.topLeft = Corner(logo, "Top Left");
			tween.topRight = Corner(logo, "Top Right");
			tween.bottomLeft = Corner(logo, "Bottom Left");
			tween.bottomRight = Corner(logo, "Bottom Right");
			tween.loading = Label(logo, "Loading", "LOADING...").gameObject;
			tween.loading.SetActive(false);

			GameObject signIn = Obj("Sign In");
			GPGSSignIn prompt = signIn.Add<GPGSSignIn>();
			prompt.CompanyPanel = Panel("Company", signIn, false);
			Label(prompt.CompanyPanel, "Presents", "AN OFF-ROAD RACING GAME");
			prompt.GPGSPanel = Panel("Sign In Prompt", signIn, false);
			Label(prompt.GPGSPanel, "Question", "SIGN IN TO PLAY GAMES FOR ACHIEVEMENTS AND LEADERBOARDS?");
			prompt.yes = Button(prompt.GPGSPanel, "Yes");
			prompt.no = Button(prompt.GPGSPanel, "No");

			Obj("Play Game Services").Add<PlayGameServicesInit>();
		}

		/// <summary>A corner of the logo, which flies in and then tells the logo's TurnOff.</summary>
		static TweenPosition Corner(GameObject logo, string name)
		{
			TweenPosition corner = Obj(name, logo).Add<TweenPosition>();
			corner.eventReceiver = logo;
			corner.callWhenFinished = "TurnOff";
			return corner;
		}
	}

	/// <summary>The two billboard materials along the tracks, which the content loader retextures.</summary>
	public static class Billboards
	{
		public static readonly Material First = Mat("Billboard 1");
		public static readonly Material Second = Mat("Billboard 2");
	}
}

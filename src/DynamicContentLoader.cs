/*
 * Startup loader that lives across scenes, fetches remote text feeds and billboard images, and
 * falls back to bundled Resources text when a request fails. Start launches one RetrieveText
 * coroutine per feed. Each coroutine hands its text to a callback that stores par times in
 * GameManager, or news and tips in DynamicContentManager. The version feed decides whether
 * billboard textures are downloaded and cached under persistentDataPath or reloaded from that
 * cache. All callbacks share one success flag: RetrieveText sets it, and the news and version
 * callbacks read and clear it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class DynamicContentLoader : MonoBehaviour {
    [System.Serializable]
    public class MovementProperties {
        public float movementSpeed;
        public float turnSpeed = 1f;

    }

    // Use this for initialization
    void Start() {
        // The frame cap and the no-sleep setting apply to the whole app. DontDestroyOnLoad keeps
        // this object, and with it the running coroutines, alive across scene loads.
        Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
        
		StartCoroutine(UniqueInstalls());
        DontDestroyOnLoad(this.gameObject);

        // The bundled news text is stored in xmlNewsText as well as passed as the fallback, so
        // GetNewsTicker can reuse it when the download fails.
        TextAsset contentTextFile = Resources.Load("NewsItems", typeof(TextAsset)) as TextAsset;
        xmlNewsText = contentTextFile.text;
        StartCoroutine(RetrieveText(newsTickerUrl, xmlNewsText, GetNewsTicker));
        // A fallback of "1" sends the version check down the local-billboard branch.
        StartCoroutine(RetrieveText(versionUrl, "1", CheckBillboardVersion));
        TextAsset time1SeasonTextFile = Resources.Load("CareerSeason1Times", typeof(TextAsset)) as TextAsset;
        var time1SeasonText = time1SeasonTextFile.text;
        StartCoroutine(RetrieveText(season1TimesUrl, time1SeasonText, SetWebSeason1Times));
        TextAsset time2SeasonTextFile = Resources.Load("CareerSeason2Times", typeof(TextAsset)) as TextAsset;
        var time2SeasonText = time2SeasonTextFile.text;
        StartCoroutine(RetrieveText(season2TimesUrl, time2SeasonText, SetWebSeason2Times));
        TextAsset time3SeasonTextFile = Resources.Load("CareerSeason3Times", typeof(TextAsset)) as TextAsset;
        var time3SeasonText = time3SeasonTextFile.text;
        StartCoroutine(RetrieveText(season3TimesUrl, time3SeasonText, SetWebSeason3Times));
        TextAsset timeTrialsFile = Resources.Load("TimeTrialsTimes", typeof(TextAsset)) as TextAsset;
        var timeTrialsText = timeTrialsFile.text;
        StartCoroutine(RetrieveText(timeTrialsTimesUrl, timeTrialsText, SetWebTimeTrialsTimes));
        TextAsset tips1TextFile = Resources.Load("Tips", typeof(TextAsset)) as TextAsset;
        var tips1Text = tips1TextFile.text;
        StartCoroutine(RetrieveText(tipsUrl, tips1Text, SetTips));
    }

    private void SetWebSeason1Times(string text)
    {
        GameManager.Season1ParTimes = text;
    }


    private void SetWebSeason2Times(string text) {
        GameManager.Season2ParTimes = text;
    }

    private void SetWebSeason3Times(string text)
    {
        GameManager.Season3ParTimes = text;
    }

    private void SetWebTimeTrialsTimes(string text) {
        GameManager.TimeTrialsParTimes = text;
    }
	
    private void SetTips(string text) {
        DynamicContentManager.TipsText = text;
        DynamicContentManager.LoadTipsItems();
    }

    /// <summary>
    /// Compares the remote version with the one saved under ImageVersion. Only a successful
    /// response other than "1" can start a download. A first run or a higher remote number
    /// downloads, and a downloaded image saves that number; anything else loads the cached files
    /// for the saved version. Example: saved 3 and remote 4 downloads and saves 4, while remote 3
    /// reloads the version 3 files. int.Parse throws on non-numeric text.
    /// </summary>
    private void CheckBillboardVersion(string text)
    {
        versionNumber = int.Parse(text);
        int localVersion = 1;
        bool hasLocalVersion = false;
        if (PlayerPrefs.HasKey(versionNumberSaveKey)) {
            hasLocalVersion = true;
            localVersion = PlayerPrefs.GetInt(versionNumberSaveKey);
        }
        else {
            PlayerPrefs.SetInt(versionNumberSaveKey, 1);
        }
        if (!text.Equals("1") && success) {
            if (hasLocalVersion) {
                if (versionNumber > localVersion) {
                    SetBillboardImagesWeb(string.Empty, versionNumber.ToString());
                }
                else {
                    SetBillboardImagesLocal(localBillboardBaseName, localVersion.ToString());
                }
            }
            else {
                SetBillboardImagesWeb(string.Empty, versionNumber.ToString());
            }
        }
        else {
            SetBillboardImagesLocal(localBillboardBaseName, localVersion.ToString());
        }
        success = false;
    }

    /// <summary>
    /// Uses the downloaded text only when the success flag is set; otherwise it keeps the bundled
    /// news. It then clears the flag.
    /// </summary>
    private void GetNewsTicker(string text)
    {
        if (success) {
            xmlNewsText = text;
        }

        DynamicContentManager.NewsTickerText = xmlNewsText;
        DynamicContentManager.LoadNewsItems();
        success = false;
    }

    /// <summary>
    /// Pairs material i with webBillboardUrls[i], so the URL list needs at least as many entries as
    /// there are materials.
    /// </summary>
    private void SetBillboardImagesWeb(string billboardUrl, string version) {
        int index = 1;
        foreach (Material loadMaterial in billboardMaterials) {
            StartCoroutine(RetrieveImage(webBillboardUrls[index - 1], index - 1, true));
            index++;
        }
    }

    /// <summary>
    /// Loads cached files named base + index + "-" + version + ".png" from persistentDataPath, with
    /// the index counting from 1. For example, base "bb" and version 3 give bb1-3.png for the first
    /// material.
    /// </summary>
    private void SetBillboardImagesLocal(string billboardUrl, string version) {
        int index = 1;
        foreach (Material loadMaterial in billboardMaterials) {
            StartCoroutine(RetrieveImage("file:///" + Application.persistentDataPath + "/" + localBillboardBaseName + index + "-" +
                                         version + ".png", index - 1, false));
            index++;
        }
    }

    delegate void GetTextCallback(string text);


    /// <summary>
    /// Waits until the request finishes. With no error it sets the shared success flag and returns
    /// the body; otherwise it returns the given fallback. Either way the callback runs exactly
    /// once.
    /// </summary>
    IEnumerator RetrieveText(string url, string defaultText, GetTextCallback callback) {
        WWW www = new WWW(url);
        yield return www;
        string returnedText = string.Empty;
        if (www.error == null) {
            success = true;
            returnedText = www.text;
        }
        else {
            returnedText = defaultText;
        }
        callback(returnedText);
    }

    /// <summary>
    /// The 512x512 texture only holds the result, because LoadImageIntoTexture resizes it to the
    /// image. On error the material keeps its old texture. Web images are also saved as PNG under
    /// the name that SetBillboardImagesLocal reads, so a later run can load them from the cache.
    /// </summary>
    IEnumerator RetrieveImage(string url, int matIndex, bool isWeb) {
        Texture2D downloadedTexture = new Texture2D(512, 512, TextureFormat.ARGB32, false);

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null) {
            www.LoadImageIntoTexture(downloadedTexture);
            billboardMaterials[matIndex].mainTexture = downloadedTexture;
            if (isWeb) {
                PlayerPrefs.SetInt(versionNumberSaveKey, versionNumber);
                File.WriteAllBytes(Application.persistentDataPath + "/" + localBillboardBaseName + (matIndex + 1) + "-" +
                                   versionNumber + ".png", downloadedTexture.EncodeToPNG());
            }
        }
    }

    /// <summary>
    /// Sends a one-time request on Android or iPhone and sets the Installed key only when it
    /// succeeds, so a failed request is tried again on a later launch.
    /// </summary>
    private IEnumerator UniqueInstalls() {
        if (!PlayerPrefs.HasKey("Installed")) {
			if (Application.platform == RuntimePlatform.Android) {
				WWW www = new WWW("http://racing.example/?ddownload=10796");
				yield return www;
				if (www.error == null) {
					PlayerPrefs.SetInt("Installed", 1);
				}				
			} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
                WWW www = new WWW("http://racing.example/?ddownload=10795");
                yield return www;
                if (www.error == null) {
                    PlayerPrefs.SetInt("Installed", 1);
                }
            }
        }
        yield return null;
    }

    public string versionUrl;
    public string localBillboardBaseName;
    public List<string> webBillboardUrls;
    public List<Material> billboardMaterials;
    public string newsTickerUrl;
    public string season1TimesUrl;
    public string season2TimesUrl;
    public string season3TimesUrl;
    public string timeTrialsTimesUrl;
    public string tipsUrl;


    private string localPath;

    private const string versionNumberSaveKey = "ImageVersion";
    private const string newsTickerSaveKey = "NewsTicker";

    private int versionNumber;
    private string xmlNewsText;
    /// <summary>
    /// Set by any successful RetrieveText and cleared only by the news and version callbacks.
    /// </summary>
    private bool success;
}

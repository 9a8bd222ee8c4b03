/*
 * Loads gold, silver and bronze target times for every track from an XML resource once at Start.
 * It then shows the selected track's targets, ticks each target its best time beats, and fills
 * three best-time labels. The labels refresh shortly after each enable and whenever the selected
 * level or track changes, which Update detects by comparing against the previous frame's values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParTimesMenu : MonoBehaviour {
	public UILabel gold;
	public UILabel silver;
	public UILabel bronze;
	public UISprite goldCheck;
	public UISprite silverCheck;
	public UISprite bronzeCheck;
	public UILabel best1;
	public UILabel best2;
	public UILabel best3;
	/// <summary>
	/// Target times keyed by track enum name and filled once in Start; reading before then, or for
	/// an unlisted track, throws KeyNotFoundException.
	/// </summary>
	public Dictionary<string, TimeTrialsTrackTimes> timeTrials = new Dictionary<string, TimeTrialsTrackTimes>();
	List<string> tempTrackListTT;
	private Levels previousLevel;
	private int previousTrack;

	void OnEnable() {
		StartCoroutine(WaitAFrame());
	}
	void OnDisable() {
	}

	/// <summary>
	/// Waits 0.05 seconds so that, on first enable, Start has run and filled timeTrials before the
	/// labels read it.
	/// </summary>
	IEnumerator WaitAFrame() {
		yield return new WaitForSeconds(.05f);
		SetUILabelForTimeTrials();
	}

	void Update() {
		if(GameManager.SelectedLevel != previousLevel || GameManager.SelectedTrack != previousTrack) {
			SetUILabelForTimeTrials();
		}

		previousLevel = GameManager.SelectedLevel;
		previousTrack = GameManager.SelectedTrack;
	}

	void Start() {
		tempTrackListTT = BuildTrackListTT();
		SetTimesForTimeTrials();
	}

	public void SetUILabelForTimeTrials() {
		TimeTrialsTrackTimes tmpTTtimes = timeTrials[GameManager.GetSelectedTrackName(false)];
		gold.text = Utilities.CalcTimeString(tmpTTtimes.gold);
		silver.text = Utilities.CalcTimeString(tmpTTtimes.silver);
		bronze.text = Utilities.CalcTimeString(tmpTTtimes.bronze);
		float[] highScoreInfo = SaveManager.GetHighScoreInfo(GameManager.SelectedLevel, GameManager.SelectedTrack);
		goldCheck.gameObject.SetActive(false);
		silverCheck.gameObject.SetActive(false);
		bronzeCheck.gameObject.SetActive(false);
		// A tick needs a positive best time strictly below the target; e.g. best 95 with gold 90,
		// silver 100 and bronze 110 ticks silver and bronze.
		if(highScoreInfo[0] < tmpTTtimes.gold && highScoreInfo[0] > 0) {
			goldCheck.gameObject.SetActive(true);
		}
		if(highScoreInfo[0] < tmpTTtimes.silver && highScoreInfo[0] > 0) {
			silverCheck.gameObject.SetActive(true);
		}
		if(highScoreInfo[0] < tmpTTtimes.bronze && highScoreInfo[0] > 0) {
			bronzeCheck.gameObject.SetActive(true);
		}
		// Zero or negative entries mean no recorded time and show the dashed placeholder.
		if(highScoreInfo[0] > 0)
			best1.text = Utilities.CalcTimeString(highScoreInfo[0]);
		else
			best1.text = "-:--.---";
		if(highScoreInfo[1] > 0)
			best2.text = Utilities.CalcTimeString(highScoreInfo[1]);
		else
			best2.text = "-:--.---";
		if(highScoreInfo[2] > 0)
			best3.text = Utilities.CalcTimeString(highScoreInfo[2]);
		else
			best3.text = "-:--.---";
	}

	/// <summary>
	/// Order matters: track elements in the XML must appear in this same sequence to be parsed.
	/// </summary>
	List<string> BuildTrackListTT() {
		List<string> tempList = new List<string>();
		tempList.AddRange(Enum.GetNames(typeof(Stampede)));
		tempList.AddRange(Enum.GetNames(typeof(Badlands)));
		tempList.AddRange(Enum.GetNames(typeof(England)));
		tempList.AddRange(Enum.GetNames(typeof(KOH)));
		tempList.AddRange(Enum.GetNames(typeof(Baja)));
		return tempList;
	}

	void SetTimesForTimeTrials() {
		TextAsset textAsset = (TextAsset)Resources.Load("TimeTrialsTimes", typeof(TextAsset));
		string currentXML = textAsset.text;
		TinyXmlReader reader = new TinyXmlReader(currentXML);
		string currentTrackName = string.Empty;
		int trackListIndex = 0;
		TimeTrialsTrackTimes tempTimes = new TimeTrialsTrackTimes();

		while(reader.Read()) {
			// Only the next expected track name is matched, so an element that is not that track
			// is skipped.
			currentTrackName = tempTrackListTT[trackListIndex];
			if(reader.tagName.Equals(currentTrackName) && reader.isOpeningTag) {

				while(reader.Read(currentTrackName)) {
					if(reader.isOpeningTag && reader.tagName.Equals("Gold")) {
						tempTimes.gold = int.Parse(reader.content);
						continue;
					}
					else if(reader.isOpeningTag && reader.tagName.Equals("Silver")) {
						tempTimes.silver = int.Parse(reader.content);
						continue;
					}
					else if(reader.isOpeningTag && reader.tagName.Equals("Bronze")) {
						tempTimes.bronze = int.Parse(reader.content);
					}
				}

				timeTrials.Add(currentTrackName, tempTimes);
				// The index stops at the last track so the list lookup above stays in range.
				if(trackListIndex + 1 <= tempTrackListTT.Count - 1)
					trackListIndex++;
			}
		}
	}
}

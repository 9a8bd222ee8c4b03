/*
 * Loads par times from XML strings held by GameManager into dictionaries keyed by track name. It
 * then shows the selected track's time-trial targets, grades finishing times into medals, and
 * gives the base time for a race. Track names come from enum names in declaration order, and each
 * XML string must list its tracks in that same order, because the parser only looks for the next
 * expected name. The gold, silver and bronze labels are set at Start and again each time the
 * race-begin event fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ParTimes : MonoBehaviour
{
	/// <summary>
	/// Gold, silver and bronze thresholds in seconds for each time-trial track, filled once in
	/// Start.
	/// </summary>
	public Dictionary<string, TimeTrialsTrackTimes> timeTrials = new Dictionary<string, TimeTrialsTrackTimes>();
	
	/// <summary>
	/// One par time in seconds per career track for each season.
	/// </summary>
	public Dictionary<string, int> careerSeason1 = new Dictionary<string, int>();
	public Dictionary<string, int> careerSeason2 = new Dictionary<string, int>();
	public Dictionary<string, int> careerSeason3 = new Dictionary<string, int>();
	
	/// <summary>
	/// Track names in the order the matching XML is expected to list them.
	/// </summary>
	List<string> tempTrackListTT;
	List<string> tempTrackListSeason1;
	List<string> tempTrackListSeason2;
	List<string> tempTrackListSeason3;
	
	public UILabel gold;
	public UILabel silver;
	public UILabel bronze;

	/// <summary>
	/// The subscription is held only while the object is enabled, so a disabled object no longer
	/// refreshes the labels.
	/// </summary>
	void OnEnable()
	{
		EventManager.OnRaceBegin += SetUILabelForTimeTrials;
	}
	
	void OnDisable()
	{
		EventManager.OnRaceBegin -= SetUILabelForTimeTrials;
	}
	
	void Start()
	{	
		// Built before SetTimesForTimeTrials because that parser indexes this list.
		tempTrackListTT = BuildTrackListTT();
		
	    SetTimesForTimeTrials();
		
		tempTrackListSeason1 = BuildTrackListSeason1();
		tempTrackListSeason2 = BuildTrackListSeason2();
		tempTrackListSeason3 = BuildTrackListSeason3();
		
		SetTimesForCareer(careerSeason1, tempTrackListSeason1, GameManager.Season1ParTimes);
		SetTimesForCareer(careerSeason2, tempTrackListSeason2, GameManager.Season2ParTimes);
		SetTimesForCareer(careerSeason3, tempTrackListSeason3, GameManager.Season3ParTimes);
		
		SetUILabelForTimeTrials();
		
	}
	
	public void SetUILabelForTimeTrials()
	{
		// The selected track name must be a key in timeTrials; a missing key throws. The stored
		// ints are whole seconds passed to CalcTimeString.
		gold.text = Utilities.CalcTimeString(timeTrials[GameManager.GetSelectedTrackName(isTicketRace: false)].gold);
		silver.text = Utilities.CalcTimeString(timeTrials[GameManager.GetSelectedTrackName(isTicketRace: false)].silver);
		bronze.text = Utilities.CalcTimeString(timeTrials[GameManager.GetSelectedTrackName(isTicketRace: false)].bronze);
	}
	
	/// <summary>
	/// Checks the thresholds from best to worst, so a time equal to the gold time earns gold. For
	/// example, with gold 60, silver 70 and bronze 80, a time of 65 gives SILVER and saves level 2.
	/// A time beyond bronze leaves the medal text unset, uses a fully transparent colour and saves
	/// nothing. The achievement checks run in every case.
	/// </summary>
	public MedalEarned SetMedalEarned(float time)
	{  
		MedalEarned medalEarned = new MedalEarned();
		
		if (time <= timeTrials[GameManager.GetSelectedTrackName(isTicketRace: false)].gold) 
		{
			medalEarned.medal = "GOLD";
			medalEarned.color = new Color32(152, 112, 0, 255);
			SaveManager.SetMedalEarned(GameManager.GetSelectedTrackName(isTicketRace: false), 3);
		}
		else if (time <= timeTrials[GameManager.GetSelectedTrackName(isTicketRace: false)].silver) 
		{
			medalEarned.medal = "SILVER";
			medalEarned.color = new Color32(156, 156, 156, 255);
			SaveManager.SetMedalEarned(GameManager.GetSelectedTrackName(isTicketRace: false), 2);
		}
		else if (time <= timeTrials[GameManager.GetSelectedTrackName(isTicketRace: false)].bronze) 
		{
			medalEarned.medal = "BRONZE";
			medalEarned.color = new Color32(100, 63, 56, 255);
			SaveManager.SetMedalEarned(GameManager.GetSelectedTrackName(isTicketRace: false), 1);
		}
		else 
		{
			medalEarned.color = new Color32(0,0,0,0);
		}
		
		AchievementManager.GetParTimeInAllTtTracks();
		AchievementManager.GetGoldTimeInAllTtTracks();		
		
		return medalEarned;
	}
	
	/// <summary>
	/// Starts from the time-trial gold time and replaces it with the career par time when
	/// CareerProgress is season 1, 2 or 3; any other value keeps the gold time.
	/// </summary>
	public int SetBaseTime()
	{
		int time = timeTrials[GameManager.GetSelectedTrackName(isTicketRace: false)].gold;
		
		switch (CareerManager.CareerProgress) 
		{
            case Season.Season_1:
                time = careerSeason1[GameManager.GetSelectedTrackName(isTicketRace: false)];
                break;
            case Season.Season_2:
                time = careerSeason2[GameManager.GetSelectedTrackName(isTicketRace: false)];
                break;
            case Season.Season_3:
                time = careerSeason3[GameManager.GetSelectedTrackName(isTicketRace: false)];
                break;
        }
		
		return time;
	}
	
	/// <summary>
	/// tempList[i] is the track expected next. Tags before it, and tags with other names, are
	/// skipped. When its opening tag is found, the inner tags are read up to its closing tag, and
	/// the last Time value is kept. If a track has no Time tag, the previous track's value is
	/// reused.
	/// </summary>
	void SetTimesForCareer(Dictionary<string, int> careerTimes, List<string> tempList, string seasonTimes)
	{
		TinyXmlReader xmlReader = new TinyXmlReader(seasonTimes);
		
		string currentTrack = string.Empty;
		
		int i = 0;
		
		int time = 0;
		
		while(xmlReader.Read()) 
		{
	        currentTrack = tempList[i];
		
	        if(xmlReader.tagName.Equals(currentTrack) && xmlReader.isOpeningTag) 
			{    
				while(xmlReader.Read(currentTrack))
				{
                    if(xmlReader.isOpeningTag)
                    {
                        if(xmlReader.tagName.Equals("Time"))
					    {
						    time = int.Parse(xmlReader.content);
					    }         
                    }
				}
				careerTimes.Add(currentTrack, time);
				// i stops at the last index, so tempList[i] always stays in range.
				if(i + 1 <= tempList.Count -1)
				{
					i++;	
				}
            }
		}
	}
	
	/// <summary>
	/// Uses the same expected-next-track scheme as SetTimesForCareer, reading the Gold, Silver and
	/// Bronze child tags of each track.
	/// </summary>
	void SetTimesForTimeTrials()
	{
		TinyXmlReader xmlReader = new TinyXmlReader(GameManager.TimeTrialsParTimes);
		
		string currentTrack = string.Empty;
		
		int i = 0;
		
		TimeTrialsTrackTimes trackTimes = new TimeTrialsTrackTimes();
		
		while(xmlReader.Read()) 
		{
			currentTrack = tempTrackListTT[i];	
			
			if(xmlReader.tagName.Equals(currentTrack) && xmlReader.isOpeningTag) 
			{    
				while(xmlReader.Read(currentTrack))
				{
					if(xmlReader.isOpeningTag && xmlReader.tagName.Equals("Gold"))
					{	
						trackTimes.gold = int.Parse(xmlReader.content);
					}
					else if(xmlReader.isOpeningTag && xmlReader.tagName.Equals("Silver"))
					{	
						trackTimes.silver = int.Parse(xmlReader.content);
					}
					else if(xmlReader.isOpeningTag && xmlReader.tagName.Equals("Bronze"))
					{	
						trackTimes.bronze = int.Parse(xmlReader.content);
					}
				}
				timeTrials.Add(currentTrack, trackTimes);
				if(i + 1 <= tempTrackListTT.Count - 1)
				{
					i++;	
				}
			}
		}
	}
	
	/// <summary>
	/// The order of these five enums sets the order the time-trial XML must follow.
	/// </summary>
	List<string> BuildTrackListTT()
	{
		List<string> trackList = new List<string>();
	
		trackList.AddRange(Enum.GetNames(typeof(Stampede)));	
		trackList.AddRange(Enum.GetNames(typeof(Badlands)));
		trackList.AddRange(Enum.GetNames(typeof(England)));	
		trackList.AddRange(Enum.GetNames(typeof(KOH)));	
		trackList.AddRange(Enum.GetNames(typeof(Baja)));
		
		return trackList;	
	}
	
	List<string> BuildTrackListSeason1()
	{
		List<string> trackList = new List<string>();
	
		trackList.AddRange(Enum.GetNames(typeof(Season1)));	
		
		// The first name of each season enum is dropped, so it is never looked up in the XML.
		trackList.RemoveAt(0);
		
		return trackList;
	}
	
		List<string> BuildTrackListSeason2()
	{
		List<string> trackList = new List<string>();
	
		trackList.AddRange(Enum.GetNames(typeof(Season2)));	
		
		trackList.RemoveAt(0);
		
		return trackList;
	}
	
	List<string> BuildTrackListSeason3()
	{
		List<string> trackList = new List<string>();
	
		trackList.AddRange(Enum.GetNames(typeof(Season3)));	
		
		trackList.RemoveAt(0);
		
		return trackList;
	}
}

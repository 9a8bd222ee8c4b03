/*
 * Parses the XML text in NewsTickerText and TipsText into uppercased string lists using
 * TinyXmlReader. The raw text must be assigned before either Load method runs.
 */
using UnityEngine;
using System.Collections.Generic;

public static class DynamicContentManager
{
	public static string NewsTickerText;
	public static string TipsText;
	
	/// <summary>
	/// newsItems and newsLinks line up by index only when every item holds exactly one Text and one
	/// Link.
	/// </summary>
	public static List<string> newsItems = new List<string>();
	public static List<string> newsLinks = new List<string>();
	public static bool isTextLoaded = false;

	public static List<string> tipsItems = new List<string>();

	public static void LoadTipsItems()
	{
		TinyXmlReader xml = new TinyXmlReader(TipsText);
		
		while (xml.Read())
		{
			// Matches any tag name containing Item. Results are appended, never replaced, so
			// calling a Load method twice adds every item again.
			if(xml.tagName.Contains("Item") && xml.isOpeningTag)
			{
				string tag = xml.tagName;
				while(xml.Read(tag))
				{
					if(xml.isOpeningTag && xml.tagName == "Text")
					{
						tipsItems.Add(xml.content.ToUpper());
					}
				}
			}
		}
	}
	
	
	public static void LoadNewsItems()
	{
		TinyXmlReader xml = new TinyXmlReader(NewsTickerText);
		
		while (xml.Read())
		{
			//read in the model, with desired field name(s)
			if(xml.tagName.Contains("Item") && xml.isOpeningTag)
			{
				string tag = xml.tagName;
				while(xml.Read(tag))
				{
					if(xml.isOpeningTag && xml.tagName == "Text")
					{
						newsItems.Add(xml.content.ToUpper());
					}
					else if(xml.isOpeningTag && xml.tagName == "Link")
					{
						newsLinks.Add(xml.content);
					}
				}
			}
		}
		
		isTextLoaded = true;
	}
}

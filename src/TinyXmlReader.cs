/*
 * A forward-only tag scanner over one string. Each Read moves idx to the next '<' and takes the
 * tag name up to a space or '>'. It marks names starting with '/' as closing tags. For opening
 * tags it stores the trimmed text up to the next '<' as content. Read(endingTag) returns false on
 * the named closing tag, so callers can loop over one element's children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TinyXmlReader
{
    private int idx = 0;
    private string xmlString = string.Empty;
	public bool isOpeningTag = false;
	public string tagName = string.Empty;
	public string content = string.Empty;
	
	public TinyXmlReader(string newXmlString)
	{
		xmlString = newXmlString;	
	}
	
	int IndexOf(char _c, int _i)
	{
		for(int i=_i; i<xmlString.Length; i++)
			if(xmlString[i] == _c) return i;
		return -1;
	}
	
	public bool Read()
	{
        // Once idx is -1 it stays there, and every later Read returns false.
        if(idx > -1)
        {
		    idx = xmlString.IndexOf("<", idx);
        }
		if(idx == -1) return false;
		
		idx ++;
			
		int endIdx = IndexOf('>', idx);
		int tagIdx = IndexOf(' ',  idx);
		
		// The name ends at a space only if that space comes before the closing '>'.
		if((tagIdx == -1) || (endIdx < tagIdx)) 
		    tagIdx = endIdx;
		if(endIdx == -1) 
			return false;

		tagName = xmlString.Substring(idx, tagIdx - idx);
		idx = endIdx;
		
		if(tagName.StartsWith("/"))
		{
			isOpeningTag = false;
			tagName = tagName.Remove(0,1);
		}
		else
		{
			isOpeningTag = true;
		}

        if(isOpeningTag)
        {
		    // For an element with children, content is the text before its first child, often
		    // empty; closing tags leave the previous content in place.
		    int contentIndx = xmlString.IndexOf("<", idx);	
		
		    if(contentIndx == -1) return false;
		
		    content = xmlString.Substring(idx+1, contentIndx - idx - 1);
		    content = content.Trim();
        }
		return true;
	}
	
	public bool Read(string endingTag)
	{
		bool retVal = Read();
		// Returns false both at the matching closing tag and at the end of the input.
		if(tagName == endingTag && !isOpeningTag) retVal = false;
		return retVal;
	}
}

/*
 * Holds the widgets to shade and the completion sticker for one career race entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class CareerRace : MonoBehaviour
{

	public List<UIWidget> thingsToShade;
	public UISprite completionSticker;

	// Use this for initialization
	void Start ()
	{
	
	}

	// Update is called once per frame
	void Update ()
	{
	}
}

/*
 * Builds an endless road from pooled track pieces. Start clones every prefab six times, parks the
 * clones at height 1000 and chains thirteen random ones end to start. At each gate, UpdateTrack
 * returns the oldest live piece to the pool and hangs a random pooled piece off the last one's End
 * marker. OnEnable resets the vehicle holder and retextures the road, side and rock materials for
 * the selected level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AutoTrack : MonoBehaviour
{
	public Transform vehicleHolder;

	public Material roadMaterial;
	public Material sideMaterial;
	public Material rockMaterial;

	private int currentIndex;
	public Vector3 startingPos;

	public List<Transform> trackPieces = new List<Transform>();
	/// <summary>
	/// Parked clones waiting to be drawn; a piece is either here or in currentPieces, never both.
	/// </summary>
	private List<Transform> trackPiecePool = new List<Transform>();
	public List<GameObject> vehicleModels = new List<GameObject>();

	/// <summary>
	/// Live pieces in road order; index 0 is the oldest, and the last is where the next piece
	/// attaches.
	/// </summary>
	private List<Transform> currentPieces = new List<Transform>();
	/// <summary>
	/// Pieces added after the first, so 13 are live at once.
	/// </summary>
	private int numberOfPiecesAtATime = 12;
	private bool firstRun = true;

	public List<Texture> englandTextures		= new List<Texture>();
	public List<Texture> badlandsTextures		= new List<Texture>();
	public List<Texture> stampedeTextures		= new List<Texture>();
	public List<Texture> kohTextures			= new List<Texture>();
	public List<Texture> bonusTextures			= new List<Texture>();
	// Use this for initialization
	void Start()
	{
		startingPos = vehicleHolder.position;

		VehicleManager.VehicleModels	= vehicleModels;

		// With six clones per prefab, at least three prefabs are needed: two give only 12, fewer
		// than the 13 taken below, and drawing from an empty pool throws.
		foreach (Transform track in trackPieces) {
			for (int i = 0; i < 6; i++) {
				trackPiecePool.Add(Instantiate(track, new Vector3(0, 1000, 0), Quaternion.identity) as Transform);
				trackPiecePool[trackPiecePool.Count - 1].transform.parent = transform;
			}
		}
		System.Random random = new System.Random();

		currentIndex = random.Next(0, trackPiecePool.Count);
		currentPieces.Add(trackPiecePool[currentIndex]);
		trackPiecePool.RemoveAt(currentIndex);
		currentPieces[currentPieces.Count - 1].transform.parent = transform;

		currentPieces[currentPieces.Count - 1].position = new Vector3(-1.5f, 0.0f, -88.0f);

		for (int i = 0; i < numberOfPiecesAtATime; i++) {
			currentIndex = random.Next(0, trackPiecePool.Count);
			currentPieces.Add(trackPiecePool[currentIndex]);
			trackPiecePool.RemoveAt(currentIndex);
			currentPieces[currentPieces.Count - 1].transform.parent = transform;
			
			// Each new piece starts where the previous one ends, so the road stays continuous.
			Vector3 newStartPos = currentPieces[currentPieces.Count - 2].GetComponent<AutoTrackPiece>().End.position;
			currentPieces[currentPieces.Count - 1].transform.position = newStartPos;
		}
	}

	void OnEnable()
	{
		// The first enable runs before Start and only records where the holder sits; later enables
		// move it back there and build the road anew, as OnDisable took it down.
		if (firstRun) {
			startingPos = vehicleHolder.position;
			firstRun = false;
		} else {
			vehicleHolder.position = startingPos;
			Start();
		}

		ChangeSeries(GameManager.SelectedLevel);
	}

	void OnDisable()
	{
		foreach (Transform piece in currentPieces) {
			Destroy(piece.gameObject);
		}
		currentPieces.Clear();
		foreach (Transform piece in trackPiecePool) {
			Destroy(piece.gameObject);
		}
		trackPiecePool.Clear();
	}
	
	public void UpdateTrack()
	{
		// The oldest piece goes back to the parking height first; it may be drawn again at once
		// and moved to the far end.
		currentPieces[0].position = new Vector3(0.0f, 1000.0f, 0.0f);
		trackPiecePool.Add(currentPieces[0]);
		currentPieces.RemoveAt(0);
		
		System.Random random = new System.Random();
		currentIndex = random.Next(0, trackPiecePool.Count);
		currentPieces.Add(trackPiecePool[currentIndex]);
		trackPiecePool.RemoveAt(currentIndex);
		currentPieces[currentPieces.Count - 1].transform.parent = transform;
		
		Vector3 newStartPos = currentPieces[currentPieces.Count - 2].GetComponent<AutoTrackPiece>().End.position;
		currentPieces[currentPieces.Count - 1].transform.position = newStartPos;
	}

	public void ChangeSeries(Levels level)
	{
		// Each list holds road, side and rock textures at indices 0, 1 and 2; a level with no case
		// keeps the current textures.
		switch (level) {
		case Levels.Stampede:
			roadMaterial.mainTexture		= stampedeTextures[0];
			sideMaterial.mainTexture		= stampedeTextures[1];
			rockMaterial.mainTexture		= stampedeTextures[2];
			break;
		case Levels.Badlands:
			roadMaterial.mainTexture		= badlandsTextures[0];
			sideMaterial.mainTexture		= badlandsTextures[1];
			rockMaterial.mainTexture		= badlandsTextures[2];
			break;
		case Levels.England:
			roadMaterial.mainTexture		= englandTextures[0];
			sideMaterial.mainTexture		= englandTextures[1];
			rockMaterial.mainTexture		= englandTextures[2];
			break;
		case Levels.KOH:
			roadMaterial.mainTexture		= kohTextures[0];
			sideMaterial.mainTexture		= kohTextures[1];
			rockMaterial.mainTexture		= kohTextures[2];
			break;
		case Levels.Baja:
			roadMaterial.mainTexture		= bonusTextures[0];
			sideMaterial.mainTexture		= bonusTextures[1];
			rockMaterial.mainTexture		= bonusTextures[2];
			break;
		}
	}
}

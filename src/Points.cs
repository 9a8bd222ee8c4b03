/*
 * Keeps a running score for the scene. Each add-points event increases the total, mirrors it into
 * PointsStatic, rebroadcasts it, and sends it to the object named GUI Start Finish.
 */
using UnityEngine;

public class Points : MonoBehaviour {
	
	private int points;
	
	void OnEnable() {
		EventManager.OnAddPoints += AddPoints;
	}
	
	void OnDisable() {
		EventManager.OnAddPoints -= AddPoints;
	}
	
	void Start() {
		points = 0;
	}
	
	public void AddPoints(int newPoints) {
		
		this.points += newPoints;
		PointsStatic.points = this.points;
		EventManager.FirePoints(this.points);
		
		GameObject.Find("GUI Start Finish").SendMessage("GetPoints", this.points);
	}
}

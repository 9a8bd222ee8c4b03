/*
 * Handles a button that leaves gameplay: it restores normal time scale and normally loads the
 * Loading scene with isFromGameplay set. As a final-unlock button it first records the vehicle
 * tied to the current career season. It then goes to Loading if that vehicle is already unlocked,
 * or to sceneName otherwise.
 */
using UnityEngine;

public class GoToScene : MonoBehaviour {

    private GetButtonPress getButtonPress;
	public bool isFinalUnlock;
    public string sceneName = "MainMenu";

    void OnEnable()
    {
        getButtonPress = gameObject.GetComponent<GetButtonPress>();
        getButtonPress.OnPressed += MainMenu;
    }

    void OnDisable()
    {
        getButtonPress.OnPressed -= MainMenu;
    }

    void MainMenu(GameObject sender)
    {
		// Time scale carries over between scenes, so a game left paused at 0 is reset here.
		Time.timeScale = 1;
		if(!isFinalUnlock)
		{
	        GameManager.isFromGameplay = true;
	        Application.LoadLevel("Loading");
		}
		else
		{
			// Only seasons 1 to 3 are handled; any other value loads no scene.
			switch(CareerManager.CareerProgress)
			{
				case Season.Season_1:
					VehicleManager.UnlockedVehicle = Vehicles.Rock_Buggy;
					if(VehicleManager.IsTruckUnlocked(Vehicles.Rock_Buggy))
					{
						GameManager.isFromGameplay = true;
        				Application.LoadLevel("Loading");
					}
					else
					{
						Application.LoadLevel(sceneName);
					}
					break;
				case Season.Season_2:
					VehicleManager.UnlockedVehicle = Vehicles.Modified;
					if(VehicleManager.IsTruckUnlocked(Vehicles.Modified))
					{
						GameManager.isFromGameplay = true;
        				Application.LoadLevel("Loading");
					}
					else
					{
						Application.LoadLevel(sceneName);
					}
					break;
				case Season.Season_3:
					VehicleManager.UnlockedVehicle = Vehicles.Unlimited;
					if(VehicleManager.IsTruckUnlocked(Vehicles.Unlimited))
					{
						GameManager.isFromGameplay = true;
        				Application.LoadLevel("Loading");
					}
					else
					{
						Application.LoadLevel(sceneName);
					}
					break;
			}
		}
    }
}

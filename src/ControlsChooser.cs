/*
 * Shows or hides a controls panel and writes the chosen control scheme into GameSettings.Instance,
 * which must already exist when a select method runs.
 */
using UnityEngine;

public class ControlsChooser : MonoBehaviour {

    public GameObject controlsContainer;
    
	void Start () {
	
	}
	
	void Update () {
	
	}

    public void OpenControlsChooser()
    {
        controlsContainer.SetActive(true);
    }

    public void CloseControlsChooser()
    {
        controlsContainer.SetActive(false);
    }

    public void SelectAcceleration()
    {
        GameSettings.Instance.controlsType = ControlsType.Accelerometer;
    }

    public void SelectSimpleControls()
    {
        GameSettings.Instance.controlsType = ControlsType.Simple;
    }
}

/*
 * Singleton for the driving HUD: it turns gear and speed into a gear text, distance into a label,
 * and speed into a speedometer needle rotation, and switches between the accelerometer and simple
 * control panels.
 */
using UnityEngine;

public class GameUIController : MonoBehaviour
{
    public static GameUIController Instance;

    public GameObject controlsContainer;
    public GameObject accelerometerControls;
    public GameObject simpleControls;

    public UILabel gearLabel;
    public UILabel distanceLabel;
    public Transform speedometerSprite;
    Vector3 speedometerRotation;
    public Vector2 speedometerAngles = new Vector2(132, -132);
    public float nStep = 0.5f;

    void Awake()
    {
        Instance = this;
        // The needle starts at speedometerAngles.x, the angle used for zero speed.
        speedometerRotation = new Vector3(0, 0, speedometerAngles.x);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Gears are 0-based, so gear 2 shows "3"; with nStep 0.5, speed -2 shows "R" and speed 0.3
    /// shows "P". A speed of exactly ±nStep falls through to the gear number.
    /// </summary>
    public void UpdateGearLabel(int gearValue, float speedValue)
    {
        string gear = (gearValue + 1).ToString();

        if (speedValue < -nStep)
        {
            gear = "R";
        }
        else if (speedValue < nStep && speedValue > -nStep)
        {
            gear = "P";
        }

        gearLabel.text = gear;
    }

    public void UpdateDistanceLabel(int value)
    {
        distanceLabel.text = value.ToString();
    }

    public void UpdateSpeedometer(float value)
    {
        // Each speed unit turns the needle 3 degrees from 132: speed 30 gives 42, speed 100 gives
        // -168, clamped to -132; negative speeds clamp to 132.
        var angle = Mathf.Clamp(speedometerAngles.x - (value * 3), speedometerAngles.y, speedometerAngles.x);

        speedometerRotation.z = angle;
        speedometerSprite.localRotation = Quaternion.Euler(speedometerRotation);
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
        simpleControls.SetActive(false);
        accelerometerControls.SetActive(true);
    }

    public void SelectSimpleControls()
    {
        simpleControls.SetActive(true);
        accelerometerControls.SetActive(false);
    }
}

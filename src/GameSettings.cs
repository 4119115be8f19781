/*
 * Keeps one settings object alive across scene loads as the static Instance, holding the control
 * scheme, the selected car and the PlayerPrefs key names for distances.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour
{
    public static GameSettings Instance;

    public ControlsType controlsType;

    public int selectedCar;
    public bool dontDestroy = true;

    public string totalDistancePrefName = "TotalDistance";
    public string currentDistancePrefName = "CurrentDistance";

    void Awake()
    {
        if (dontDestroy)
        {
            // With dontDestroy set, any later copy destroys itself so the first instance survives;
            // without it, each Awake simply takes over Instance.
            if (Instance != null)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
                DontDestroyOnLoad(this);
            }
        }
        else
        {
            Instance = this;
        }
        
        // Every Awake resets the car choice to the first car.
        selectedCar = 0;
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void ReloadNormalBanner()
    {
    }

    public void ShowInterstitialBanner()
    {
    }

    public void SaveToLeaderBoard()
    {
    }
}

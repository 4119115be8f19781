/*
 * Drives the car-choice menu: SwitchLeft and SwitchRight cycle through selectItems, showing one at
 * a time, and Load opens the chosen index in either TaxiGame or VRGame before switching to the
 * game screen. VRGame shows the end screen through ShowEndGame.
 */
using UnityEngine;

public class VRSelect : MonoBehaviour {

    public static VRSelect Instance;

    public GameObject[] selectItems;

    public bool New;

    public GameObject selectContainer;
    public GameObject gameContainer;
    public GameObject endGameContainer;
    public GameObject ControlsChooser;
    public GameObject DDDSelect;
    int itemIndex;
    int maxIndex;
    int prevIndex;


    void Awake() 
    {
        Instance = this;

        // The highest valid index; item 0 starts visible to match itemIndex 0.
        maxIndex = selectItems.Length - 1;
        selectItems[0].SetActive(true);
    }

    // Use this for initialization
    void Start () 
    {
        ShowSelect();
    }

    public void SwitchLeft() 
    {
        prevIndex = itemIndex;

        // Wraps around, so going left from 0 lands on the last item, for example index 3 when
        // there are four items.
        if (itemIndex == 0)
            itemIndex = maxIndex;
        else
            itemIndex--;

        selectItems[prevIndex].SetActive(false);
        selectItems[itemIndex].SetActive(true);
    }

    public void SwitchRight() 
    {
        prevIndex = itemIndex;

        if (itemIndex == maxIndex)
            itemIndex = 0;
        else
            itemIndex++;

        selectItems[prevIndex].SetActive(false);
        selectItems[itemIndex].SetActive(true);
    }

    public void ShowSelect() 
    {
        selectContainer.SetActive(true); 
        gameContainer.SetActive(false);
        endGameContainer.SetActive(false);
        ControlsChooser.SetActive(false);
    }

    public void CloseSelect() 
    {
        selectContainer.SetActive(false); 
        gameContainer.SetActive(true);

        if (DDDSelect != null) {
            DDDSelect.SetActive(false);
        }
    }

    public void ShowEndGame() 
    {
        gameContainer.SetActive(false);
        endGameContainer.SetActive(true);
    }

    public void ShowControlsChooser()
    {
        ControlsChooser.SetActive(true);
    }

    public void Load() 
    {
        // New sends the chosen index to TaxiGame instead of VRGame.
        if (New) 
        {
            TaxiGame.Instance.Open(itemIndex);
        }
        else 
        {
            VRGame.Instance.Open(itemIndex);
        }
        CloseSelect();
    }

}

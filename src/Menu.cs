/*
 * Cycles through the Modes panels so that one is active at a time, wrapping at both ends, and
 * swaps the main menu for the level chooser on Play.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
    public GameObject ChooseLevel;
    public GameObject MenuLevel;
    
    public GameObject[] Modes;
    private int itemIndex;
    private int maxIndex;
    private int prevIndex;

    public void Play()
    {
        ChooseLevel.SetActive(true);
        MenuLevel.SetActive(false);
    }

    public void SwitchLeft()
    {
        prevIndex = itemIndex;

        // Moving left from the first mode wraps to the last: with 3 modes, index 0 goes to 2.
        if (itemIndex == 0)
        {
            itemIndex = maxIndex;
        }
        else
        {
            itemIndex--;
        }

        Modes[prevIndex].SetActive(false);
        Modes[itemIndex].SetActive(true);
    }


    void Awake()
    {
        // Modes needs at least one entry; only Modes[0] is switched on here, and the other panels
        // keep their scene state.
        maxIndex = Modes.Length - 1;
        Modes[0].SetActive(true);
    }


    public void SwitchRight()
    {
        prevIndex = itemIndex;

        // Moving right from the last mode wraps back to index 0.
        if (itemIndex == maxIndex)
        {
            itemIndex = 0;
        }
        else
        {
            itemIndex++;
        }

        Modes[prevIndex].SetActive(false);
        Modes[itemIndex].SetActive(true);
    }
	
	void Start ()
	{
	
	}
	
	
	void Update ()
	{
	
	}
}

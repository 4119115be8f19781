/*
 * One taxi order whose passenger, pickup zone and destination are toggled by stage: ResetOrder
 * shows the pickup, StartRide swaps it for the destination, and CompleteRide hides the whole
 * order.
 */
using UnityEngine;

public class Order : MonoBehaviour
{
    public int id;
    public GameObject Destination;
    public GameObject Pass;
    public GameObject PassZone;

    public void StartRide()
    {
        Pass.SetActive(false);
        PassZone.SetActive(false);
        Destination.SetActive(true);
    }

    public void CompleteRide()
    {
        gameObject.SetActive(false);
    }

    public void ResetOrder()
    {
        Pass.SetActive(true);
        PassZone.SetActive(true);
        Destination.SetActive(false);
    }
	
	void Start ()
	{
	
	}
	
	
	void Update ()
	{
	
	}
}

/*
 * When a Car-tagged collider enters, reports the parent Order to TaxiGame as run over.
 */
using UnityEngine;

public class Passenger : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Car")
        {
            TaxiGame.Instance.RunOver(GetComponentInParent<Order>());
        }
    
    }

	void Start ()
	{
	
	}
	
	
	void Update ()
	{
	
	}
}

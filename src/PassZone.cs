/*
 * On each physics step a Car-tagged collider stays inside, asks TaxiGame to start the parent
 * Order's ride.
 */
using UnityEngine;

public class PassZone : MonoBehaviour
{

    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Car")
        {
            TaxiGame.Instance.StartRide(GetComponentInParent<Order>());
        }
    }

    void Start()
	{
	
	}
	
	
	void Update()
	{
	
	}
}

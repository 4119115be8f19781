using UnityEngine;

/// <summary>
/// The taxi round: driving into an order's pickup zone starts its ride, reaching its destination pays
/// the price, and running over a passenger ends the round.
/// </summary>
public class TaxiGame : MonoBehaviour
{
    public static TaxiGame Instance;

    public GameObject[] cars;
    public GameObject scene3D;
    public float completeDistance = 5;
    public int price = 200;

    GameObject car;
    Order currentOrder;

    void Awake()
    {
        Instance = this;
        Time.timeScale = 0;
    }

    void Update()
    {
        if (currentOrder != null && Vector3.Distance(car.transform.position, currentOrder.Destination.transform.position) <= completeDistance)
        {
            currentOrder.CompleteRide();
            currentOrder = null;
            RewardedVideoController.Instance.AddCurrency(price);
        }
    }

    public void Open(int index)
    {
        car = cars[index];
        car.SetActive(true);
        scene3D.SetActive(true);
        Time.timeScale = 1;
    }

    public void StartRide(Order order)
    {
        if (currentOrder == null)
        {
            currentOrder = order;
            currentOrder.StartRide();
        }
    }

    public void RunOver(Order order)
    {
        if (currentOrder != null)
        {
            currentOrder.ResetOrder();
            currentOrder = null;
        }

        car.SetActive(false);
        VRSelect.Instance.ShowEndGame();
        Time.timeScale = 0;
    }
}

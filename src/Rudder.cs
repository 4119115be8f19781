/*
 * Turns a steering-wheel sprite to follow the steer angle of the first wheel of a vehicle
 * controller.
 */
using UnityEngine;

public class Rudder : MonoBehaviour
{
    public UI2DSprite rudder;
    public float smooth;
    public EVP.VehicleController Car;
    VRGame GS;

    void Start()
    {
        GS = VRGame.Instance;
    }

    void Update()
    {
        if (Car != null)
        {
            // The target is twice the steer angle, negated, so a steer angle of 15 gives -30
            // degrees; Slerp covers a fraction Time.deltaTime × smooth of the remaining turn each
            // frame.
            Quaternion target = Quaternion.Euler(0, 0, -2 * Car.wheelData[0].steerAngle);
            rudder.transform.rotation = Quaternion.Slerp(rudder.transform.rotation, target, Time.deltaTime * smooth);
        }
        // When Car and VRGame are both present, both blocks run in the same frame and each applies
        // its own Slerp step.
        if (GS != null)
        {
            if (GS.isOneCarController)
            {
                if (GS.carDummy.activeSelf && GS.carController.enabled)
                {
                    Quaternion target = Quaternion.Euler(0, 0, -2 * GS.carController.wheelData[0].steerAngle);
                    rudder.transform.rotation = Quaternion.Slerp(rudder.transform.rotation, target, Time.deltaTime * smooth);
                }
            }
            else
            {
                if (GS.car.activeSelf)
                {
                    Quaternion target = Quaternion.Euler(0, 0, -2 * GS.carController.wheelData[0].steerAngle);
                    rudder.transform.rotation = Quaternion.Slerp(rudder.transform.rotation, target, Time.deltaTime * smooth);
                }
            }
        }
    }
}

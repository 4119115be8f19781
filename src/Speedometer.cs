using EVP;
using UnityEngine;

public class Speedometer : MonoBehaviour 
{
    public VehicleController Car;
    private float speed;
    public Vector2 speedometerAngles;  // X= Speedometer dial zero angle; Y= Speedometer max Angle
    private Vector3 speedometerRotation;
    public Transform SpeedometerArrow;
    public UILabel Gear;
    public float nStep=0.5f; //step between P and R

    void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
        speed = Car.speed;

        float angle = Mathf.Clamp(speedometerAngles.x-speed*3, speedometerAngles.y, speedometerAngles.x);
        speedometerRotation.z = angle;
        SpeedometerArrow.localRotation = Quaternion.Euler(speedometerRotation);
        int simulatedGear = Car.GetComponent<VehicleAudio>().simulatedGear;
        string gear = (simulatedGear + 1).ToString();
        if (speed < -nStep) gear = "R";
        if (speed < nStep && speed > -nStep) gear = "P";  
        Gear.text = gear;
    }
}

// Stand-in for EVP, the vehicle physics plugin: no physics engine, the controller moves its transform from throttle and steering.
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace EVP
{
    public class WheelData
    {
        public float steerAngle;
    }

    [RequireComponent(typeof(Rigidbody))]
    public class VehicleController : MonoBehaviour
    {
        public float maxSpeedForward = 27, maxSpeedReverse = 10, acceleration = 8, maxSteerAngle = 35, wheelbase = 2.5f;
        public float throttleInput, steerInput;
        // m/s, below zero in reverse.
        public float speed;
        public WheelData[] wheelData = { new WheelData(), new WheelData(), new WheelData(), new WheelData() };

        void Update()
        {
            float target = throttleInput * (throttleInput >= 0 ? maxSpeedForward : maxSpeedReverse);
            speed = Mathf.MoveTowards(speed, target, acceleration * Time.deltaTime);
            float steer = steerInput * maxSteerAngle;
            wheelData[0].steerAngle = wheelData[1].steerAngle = steer;
            transform.Rotate(Vector3.up, speed * MathF.Tan(steer * Mathf.Deg2Rad) / wheelbase * Mathf.Rad2Deg * Time.deltaTime);
            transform.Translate(Vector3.forward * speed * Time.deltaTime);
        }

        public void ResetVehicle()
        {
            speed = throttleInput = steerInput = 0;
            transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y, 0);
        }
    }

    public class VehicleStandardInput : MonoBehaviour
    {
        public VehicleController target;

        void Update()
        {
            target = target ?? GetComponent<VehicleController>();
            target.throttleInput = CrossPlatformInputManager.GetAxis("Vertical");
            target.steerInput = CrossPlatformInputManager.GetAxis("Horizontal");
        }

        void OnDisable()
        {
            if (target)
                target.throttleInput = target.steerInput = 0;
        }
    }

    public class VehicleAudio : MonoBehaviour
    {
        public float gearSpeed = 6;
        public int gears = 6;

        public int simulatedGear => Math.Min(gears - 1, (int)(Mathf.Abs(GetComponent<VehicleController>().speed) / gearSpeed));
    }
}

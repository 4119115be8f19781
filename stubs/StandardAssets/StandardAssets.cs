// Stand-in for Unity's Standard Assets: cross-platform input axes, waypoint circuits with a tracker, and the follow camera.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        static readonly Dictionary<string, VirtualAxis> axes = new Dictionary<string, VirtualAxis>();

        public static bool AxisExists(string name) => axes.ContainsKey(name);
        public static void RegisterVirtualAxis(VirtualAxis axis) => axes[axis.name] = axis;
        public static VirtualAxis VirtualAxisReference(string name) => axes.TryGetValue(name, out var axis) ? axis : null;
        public static void UnRegisterVirtualAxis(string name) => axes.Remove(name);

        // A virtual axis's value where it is not zero, else the held input axis.
        public static float GetAxis(string name)
        {
            // Standard Assets reads virtual axes under mobile input and Input axes under
            // standalone input, never one as a fallback for the other.
            float value = axes.TryGetValue(name, out var axis) ? axis.GetValue : 0;
            return value != 0 ? value : Input.GetAxis(name);
        }

        public class VirtualAxis
        {
            float value;
            public string name { get; }

            public VirtualAxis(string name) => this.name = name;
            public float GetValue => value;
            public void Update(float value) => this.value = value;
            public void Remove() => UnRegisterVirtualAxis(name);
        }
    }
}

namespace UnityStandardAssets.Utility
{
    public class WaypointCircuit : MonoBehaviour
    {
        public Transform[] waypoints = new Transform[0];
    }

    public class WaypointProgressTracker : MonoBehaviour
    {
        public WaypointCircuit circuit;
        public float speed = 8;
        int next;

        public void SetCircuit(WaypointCircuit newCircuit)
        {
            circuit = newCircuit;
            next = 0;
        }

        /// <summary>
        /// Standard Assets' tracker moves a lookahead target for an AI to steer toward; this one
        /// moves its own object along the circuit.
        /// </summary>
        void Update()
        {
            if (!circuit || circuit.waypoints.Length == 0)
                return;
            var target = circuit.waypoints[next].position;
            var way = target - transform.position;
            float step = speed * Time.deltaTime;
            if (way.magnitude <= step)
            {
                transform.position = target;
                next = (next + 1) % circuit.waypoints.Length;
            }
            else
            {
                transform.LookAt(target);
                transform.position += way.normalized * step;
            }
        }
    }
}

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
        public Transform target;

        public void SetTarget(Transform newTarget) => target = newTarget;

        void LateUpdate()
        {
            if (!target)
                return;
            transform.position = target.position;
            transform.rotation = Quaternion.Euler(0, target.rotation.eulerAngles.y, 0);
        }
    }
}

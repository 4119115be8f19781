using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
	/// <summary>
	/// Drives a CrossPlatformInput virtual axis. It responds to EventSystem pointer events and also
	/// to NGUI OnPress.
	/// </summary>
	public class AxisTouchButtonNGUI : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		// designed to work in a pair with another axis touch button
		// (typically with one having -1 and one having 1 axisValues)
		public string axisName = "Horizontal";
        public float axisValue = 1;
		public float responseSpeed = 3;
		public float returnToCentreSpeed = 3;
   
		AxisTouchButtonNGUI m_PairedWith; // Which button this one is paired with
		CrossPlatformInputManager.VirtualAxis m_Axis; // A reference to the virtual axis as it is in the cross platform input
		bool m_Pressed; // Held from press until release


		void OnEnable()
		{			
			// add an axis
			if (!CrossPlatformInputManager.AxisExists(axisName))
			{
				// if not already present, create a new axis and add it:
				m_Axis = new CrossPlatformInputManager.VirtualAxis(axisName);
				// The second button with the same axisName reuses this axis, so a pair shares one
				// value.
				CrossPlatformInputManager.RegisterVirtualAxis(m_Axis);
			}
            else {
                // if it is present, reference that axis:
                m_Axis = CrossPlatformInputManager.VirtualAxisReference(axisName);
            }

			// if we setup our own axis, '-1' means it is the left or down button, '1' it is the right or up button
			FindPairedButton();
		}


		private void FindPairedButton()
		{
			// find the other button witht the samne name (and we aren't)
			var otherAxes = FindObjectsOfType(typeof(AxisTouchButtonNGUI)) as AxisTouchButtonNGUI[];

			// FindObjectsOfType returns only active objects. If several buttons match, the last
			// one found wins.
			if (otherAxes != null)
			{
				for (int i = 0; i < otherAxes.Length; i++)
				{
					if (otherAxes[i].axisName == axisName && otherAxes[i] != this)
					{
						m_PairedWith = otherAxes[i];
					}
				}
			}
		}

		void OnDisable()
		{
			// remove the axis:
			m_Axis.Remove();
			m_Pressed = false;
		}

        void Update()
        {
            if (m_Pressed)
            {
                Move();
            }
        }

        public void OnPointerDown(PointerEventData data)
        {
            Move();
        }

        public void OnPointerUp(PointerEventData data)
        {
            Stop();
        }

        void OnPress(bool isPress)
        {    
            if (isPress)
            {
                Move();
            }
            else
            {
                Stop();
            }
        }

        void Move()
        {
            if (m_PairedWith==null)
            {
                FindPairedButton();
            }

            // While held, each frame moves the value at most responseSpeed*deltaTime toward axisValue,
            // e.g. 3*0.02 = 0.06.
            m_Pressed = true;
            m_Axis.Update(Mathf.MoveTowards(m_Axis.GetValue, axisValue, responseSpeed*Time.deltaTime));
        }


        void Stop()
        {
            // Release puts the axis back to 0.
            m_Pressed = false;
            m_Axis.Update(0);
        }


    }
}

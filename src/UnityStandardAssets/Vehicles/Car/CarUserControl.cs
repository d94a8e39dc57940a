/*
 * Drives CarController each physics step from the cross-platform axes plus the button values h and
 * v. The public methods set h and v, and their Release methods reset them to 0.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.Vehicles.Car
{
    [RequireComponent(typeof (CarController))]
    public class CarUserControl : MonoBehaviour
    {
        private CarController m_Car; // the car controller we want to use
		float v;
		float h;


        private void Awake()
        {
            // get the car controller
            m_Car = GetComponent<CarController>();
        }


        private void FixedUpdate()
        {
			// pass the input to the car!
			float h = this.h + CrossPlatformInputManager.GetAxis("Horizontal");
			// v is passed as both the second and third argument to Move.
			float v = this.v + CrossPlatformInputManager.GetAxis("Vertical");
            m_Car.Move(h, v, v, 0f);
        }

		public void Steer(bool state)
		{
			if (state) {
				// Each call moves h a fraction 34 × deltaTime toward 1 or -1, capped at all the
				// way. With deltaTime 0.02, h goes from 0 to 0.68.
				h = Mathf.Lerp (h, 1, Time.deltaTime * 34.0f);
			}
			else
				h = Mathf.Lerp (h, -1, Time.deltaTime * 34.0f);
		}

		public void SteerRelease()
		{
			h = 0;
		}

		public void Throttle()
		{
			v= 1;
		}

		public void ThrottleRelease()
		{
			v= 0;
		}

		public void Brake()
		{
			v= -1;
		}
		public void BrakeRelease()
		{
			v= 0;
		}

    }
}

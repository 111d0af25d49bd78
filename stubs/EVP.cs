// Stand-in for the vehicle-physics asset (namespace EVP): no physics, only the parts that the game's
// scripts call. The host sets the speed; each action that nothing else shows prints a line.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour
    {
        /// <summary>Metres per second, as the physics would report it.</summary>
        public float speed;
        public float steerInput, forwardInput, reverseInput, handbrakeInput;
        public bool reverse;
    }

    public class VehicleStandardInput : MonoBehaviour
    {
        public VehicleController target;

        public void FixedUpdateAxis(float steer, float forward, float reverse, float handbrake, bool reverseFlag)
        {
            if (!target) return;
            target.steerInput = steer;
            target.forwardInput = forward;
            target.reverseInput = reverse;
            target.handbrakeInput = handbrake;
            target.reverse = reverseFlag;
        }

        /// <summary>Stops the target and clears its inputs.</summary>
        public void Reset()
        {
            if (!target) return;
            FixedUpdateAxis(0f, 0f, 0f, 0f, false);
            target.speed = 0f;
        }
    }

    public class VehicleTelemetry : MonoBehaviour
    {
        public VehicleController target;
    }

    public class VehicleAudio : MonoBehaviour
    {
        public int simulatedGear;
    }

    public class VehicleCameraController : MonoBehaviour
    {
        public int view;
        public int views = 3;

        public void ChangeCamera()
        {
            view = (view + 1) % views;
            Debug.Log("Camera view " + view);
        }
    }

    public class SceneTools : MonoBehaviour
    {
        public float slowTimeScale = 0.3f;

        public void ToggleSlowTimeMode() => Time.timeScale = Time.timeScale < 1f ? 1f : slowTimeScale;
    }

    /// <summary>Only the selected vehicle is active, and the standard input beside it drives it.</summary>
    public class VehicleManager : MonoBehaviour
    {
        public VehicleController[] vehicles;
        int selected;

        public void SelectNextVehicle() => Select((selected + 1) % vehicles.Length);

        public void SelectPreviousVehicle() => Select((selected + vehicles.Length - 1) % vehicles.Length);

        void Select(int index)
        {
            vehicles[selected].gameObject.SetActive(false);
            selected = index;
            vehicles[selected].gameObject.SetActive(true);
            VehicleStandardInput input = GetComponent<VehicleStandardInput>();
            if (input) input.target = vehicles[selected];
        }
    }

    public class RigidbodyPause : MonoBehaviour
    {
        public bool paused;

        public void TogglePause() => paused = !paused;
    }

    public class VehicleDamage : MonoBehaviour
    {
        public float damage;

        public void Repair()
        {
            damage = 0f;
            Debug.Log("Repaired " + gameObject.name);
        }
    }
}

using UnityEngine;

namespace CityBus
{
    public class Speedometer : MonoBehaviour
    {
        public UISprite meterSprite;
        public UILabel meterLabel;
        public float maxSpeed = 100;
        float invMaxSpeed;

        // Use this for initialization
        void Start()
        {
            // maxSpeed must not be zero; the default 100 gives 0.01.
            invMaxSpeed = 1 / maxSpeed;
        }

        /// <summary>
        /// Only the label changes; meterSprite is not touched here.
        /// </summary>
        public void UpdateSpeed(int newSpeed)
        {
            // Change the meter label to show the new speed
            meterLabel.text = newSpeed.ToString();
        }
    }
}

/*
 * Drives every slider in the array from one value. Start applies the inspector start value (0 to
 * 1), and SetValue later writes the same value to all of them.
 */
using UnityEngine;

namespace Survival.Components
{
    public class MultiSlider : MonoBehaviour
    {
        [Range(0, 1)]
        [SerializeField] private float _startValue;
        [SerializeField] private UISlider[] _sliders;

        private void Start()
        {
            foreach (UISlider slider in _sliders)
            {
                slider.value = _startValue;
            }
        }

        public void SetValue(float value)
        {
            foreach (UISlider slider in _sliders)
            {
                slider.value = value;
            }
        }
    }
}

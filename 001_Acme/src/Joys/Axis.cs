/*
 * Holds a raw axis value and returns it shaped by a sensitivity curve, with the sign kept apart
 * from the curve.
 */
using UnityEngine;
using Acme.Joys.Interfaces;


    namespace Acme.Joys
    {
        [System.Serializable]
        public class Axis : IAxis
        {
            [SerializeField]
            private float _value;

            [SerializeField]
            private AnimationCurve _sensitivity = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);

            public float Value
            {
                get
                {
                    // The curve sees only the magnitude. With the default linear curve, -0.5 gives
                    // 0.5 from the curve, times a sign of -1, so the result is -0.5.
                    return _sensitivity.Evaluate(Mathf.Abs(_value)) * Mathf.Sign(_value);
                }
            }

            public void Set(float value)
            {
                _value = value;
            }
        }
    }

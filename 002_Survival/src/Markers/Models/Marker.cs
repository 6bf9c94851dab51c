using System;
using UnityEngine;

namespace Markers.Models {
    /// <summary>
    /// A quest marker over a world position; Less shows it only within DrawDistance, otherwise only
    /// beyond it. A null OnClick leaves it non-clickable.
    /// </summary>
    public class Marker {
        public string Uid;
        public string Icon;
        public Vector3 Position;
        public float DrawDistance;
        public bool Less;
        public Action OnClick;
    }
}

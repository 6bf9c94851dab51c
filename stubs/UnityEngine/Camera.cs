// Stand-in for the Unity engine (UnityEngine): Camera (plain screen mapping), Ray, Plane and Bounds.
using System;

namespace UnityEngine
{
    // Screen mapping, rotation ignored, the screen centre at the camera's x and y: a perspective camera maps one
    // world unit per pixel at any depth; an orthographic one spans orthographicSize units from the centre to the
    // top edge (NGUI's UI camera, size 1: the screen is ±aspect by ±1).
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;

        private float UnitsPerPixel => orthographic ? orthographicSize * 2f / Screen.height : 1f;

        // The first camera in the scene tagged MainCamera, else the first camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in Engine.SceneComponents(false))
                {
                    if (c is Camera cam && cam.enabled)
                    {
                        if (cam.CompareTag("MainCamera")) return cam;
                        if (first == null) first = cam;
                    }
                }
                return first;
            }
        }

        public float aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 screen)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, nearClipPlane)), transform.forward);
        }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            var p = transform.position;
            var scale = UnitsPerPixel;
            return new Vector3(p.x + (screen.x - Screen.width / 2f) * scale, p.y + (screen.y - Screen.height / 2f) * scale, p.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var p = transform.position;
            var scale = UnitsPerPixel;
            return new Vector3((world.x - p.x) / scale + Screen.width / 2f, (world.y - p.y) / scale + Screen.height / 2f, world.z - p.z);
        }
    }

    public struct Ray
    {
        private Vector3 _origin;
        private Vector3 _direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            _origin = origin;
            _direction = direction.normalized;
        }

        public Vector3 origin => _origin;

        public Vector3 direction => _direction;

        public Vector3 GetPoint(float distance) => _origin + _direction * distance;

        public override string ToString() => $"Origin: {_origin}, Dir: {_direction}";
    }

    public struct Plane
    {
        private Vector3 _normal;
        private float _distance;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            _normal = inNormal.normalized;
            _distance = -Vector3.Dot(_normal, inPoint);
        }

        public Plane(Vector3 inNormal, float d)
        {
            _normal = inNormal.normalized;
            _distance = d;
        }

        public bool Raycast(Ray ray, out float enter)
        {
            float vdot = Vector3.Dot(ray.direction, _normal);
            float ndot = -Vector3.Dot(ray.origin, _normal) - _distance;
            if (Math.Abs(vdot) < 1E-06f)
            {
                enter = 0f;
                return false;
            }
            enter = ndot / vdot;
            return enter > 0f;
        }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
    }
}

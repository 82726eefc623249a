// Stand-in for Unity's physics and cameras: box colliders (plain axis-aligned boxes), rigidbodies
// that move by their velocity (gravity is kept as a flag: there is no ground solver here), trigger
// and collision messages after each step, Physics.Raycast, and orthographic cameras.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeAll = 126 }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal virtual void Box(out Vector3 min, out Vector3 max) { min = max = transform.position; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>
        /// Unity turns a box collider with its transform's rotation. This stub makes an
        /// axis-aligned world box from the centre and the absolute lossy scale, so a rotated box is
        /// tested as if it were not rotated.
        /// </summary>
        internal override void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 middle = transform.TransformPoint(center);
            Vector3 scale = transform.lossyScale;
            Vector3 half = new Vector3(Math.Abs(size.x * scale.x), Math.Abs(size.y * scale.y), Math.Abs(size.z * scale.z)) / 2f;
            min = middle - half;
            max = middle + half;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        /// <summary>
        /// Unity applies the force at the next physics step and scales Force and Acceleration by
        /// the fixed time step. This stub changes the velocity at once and scales by
        /// Time.deltaTime.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.deltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                case ForceMode.VelocityChange: velocity += force; break;
            }
        }
    }

    public static class Physics
    {
        private static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        private static bool Live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy && !c.gameObject.asset; }

        private static List<Collider> Colliders()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
                foreach (Component c in go.components)
                    if (c is Collider col && col.enabled && Live(col)) all.Add(col);
            return all;
        }

        /// <summary>Moves each rigidbody by its velocity, then sends the trigger and collision messages.</summary>
        internal static void Simulate(float dt)
        {
            List<Collider> colliders = Colliders();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || !Live(rb)) continue;
                bodies.Add(rb);
                // Any position bit in the constraints stops all movement here, where Unity freezes
                // each axis on its own.
                if ((rb.constraints & RigidbodyConstraints.FreezePosition) == 0) rb.transform.position += rb.velocity * dt;
            }
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            foreach (Rigidbody rb in bodies)
            {
                foreach (Collider own in colliders)
                {
                    if (own.attachedRigidbody != rb) continue;
                    foreach (Collider other in colliders)
                    {
                        Rigidbody otherBody = other.attachedRigidbody;
                        if (otherBody == rb || (otherBody != null && bodies.IndexOf(otherBody) < bodies.IndexOf(rb)) || !Overlap(own, other)) continue;
                        KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(own, other);
                        // Only trigger enter, trigger stay and collision enter are sent. Unity
                        // also sends OnTriggerExit, OnCollisionStay and OnCollisionExit, and it
                        // pushes solid colliders apart, which this stub never does.
                        now.Add(pair);
                        bool first = !touching.Contains(pair);
                        if (own.isTrigger || other.isTrigger)
                        {
                            if (first) Both(rb.gameObject, own, other, "OnTriggerEnter", other, own);
                            Both(rb.gameObject, own, other, "OnTriggerStay", other, own);
                        }
                        else if (first)
                        {
                            Both(rb.gameObject, own, other, "OnCollisionEnter", new Collision { collider = other }, new Collision { collider = own });
                        }
                    }
                }
            }
            touching = now;
        }

        private static void Both(GameObject body, Collider own, Collider other, string message, object toBody, object toOther)
        {
            Engine.Send(body, message, toBody);
            if (own.gameObject != body) Engine.Send(own.gameObject, message, toBody);
            Engine.Send(other.gameObject, message, toOther);
        }

        private static bool Overlap(Collider a, Collider b)
        {
            a.Box(out Vector3 aMin, out Vector3 aMax);
            b.Box(out Vector3 bMin, out Vector3 bMax);
            return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
        }

        /// <summary>The nearest active collider along the ray (plain box test).</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in Colliders())
            {
                c.Box(out Vector3 min, out Vector3 max);
                // Because near starts at 0, a ray whose origin lies inside a box hits that box at
                // distance 0, whereas Unity's raycast does not detect colliders that contain its
                // origin.
                float near = 0f, far = float.PositiveInfinity;
                if (!Slab(ray.origin.x, ray.direction.x, min.x, max.x, ref near, ref far) ||
                    !Slab(ray.origin.y, ray.direction.y, min.y, max.y, ref near, ref far) ||
                    !Slab(ray.origin.z, ray.direction.z, min.z, max.z, ref near, ref far) || near >= best) continue;
                best = near;
                hitInfo.collider = c;
                hitInfo.distance = near;
            }
            return hitInfo.collider != null;
        }

        private static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(direction) < 1E-08f) return origin >= min && origin <= max;
            float t1 = (min - origin) / direction, t2 = (max - origin) / direction;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    /// <summary>An orthographic camera: orthographicSize world units from the screen's middle to its top.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                return null;
            }
        }

        private float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 offset = new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, 0f);
            return new Ray(transform.position + transform.rotation * offset, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / UnitsPerPixel + Screen.width / 2f, local.y / UnitsPerPixel + Screen.height / 2f, local.z);
        }
    }
}

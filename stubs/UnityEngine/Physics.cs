// Stand-in for the Unity engine (not the real engine): plain physics (box colliders, rays, gravity,
// forces, trigger overlaps) and an orthographic camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        // The ray's origin in the box's own frame, measured from its centre.
        internal Vector3 Local(Vector3 point) { return Quaternion.Inverse(transform.rotation) * (point - transform.position); }

        internal bool Holds(Vector3 local) { return Math.Abs(local.x) <= size.x / 2 && Math.Abs(local.y) <= size.y / 2 && Math.Abs(local.z) <= size.z / 2; }

        // The world-axis box around the rotated box.
        internal (Vector3 min, Vector3 max) Bounds()
        {
            Vector3 middle = transform.position, reach = Vector3.zero;
            for (int corner = 0; corner < 8; corner++)
            {
                Vector3 c = transform.rotation * new Vector3((corner & 1) == 0 ? size.x / 2 : -size.x / 2, (corner & 2) == 0 ? size.y / 2 : -size.y / 2, (corner & 4) == 0 ? size.z / 2 : -size.z / 2);
                reach = new Vector3(Math.Max(reach.x, c.x), Math.Max(reach.y, c.y), Math.Max(reach.z, c.z));
            }
            return (middle - reach, middle + reach);
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float mass = 1, maxAngularVelocity = 7;
        public bool useGravity = true, isKinematic;

        /// <summary>
        /// Moves the body at once, while Unity moves it during the next physics step.
        /// </summary>
        public void MovePosition(Vector3 position) { transform.position = position; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += force * Engine.FrameTime / (mode == ForceMode.Force ? mass : 1);
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// The nearest box collider on the mask's layers that the ray meets, leaving out a box that
        /// holds the ray's origin.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default(RaycastHit);
            float nearest = maxDistance;
            // Only box colliders are tested, and the hit carries only its collider; Unity also
            // tests other collider shapes and fills in point, normal and distance.
            foreach (BoxCollider box in Engine.Live<BoxCollider>())
            {
                if (((1 << box.gameObject.layer) & layerMask) == 0) continue;
                Vector3 o = box.Local(origin), d = Quaternion.Inverse(box.transform.rotation) * direction.normalized;
                if (box.Holds(o)) continue;
                float enter = 0, exit = nearest;
                for (int axis = 0; axis < 3 && enter <= exit; axis++)
                {
                    float half = box.size[axis] / 2;
                    if (Math.Abs(d[axis]) < 1e-6f) { if (Math.Abs(o[axis]) > half) enter = float.MaxValue; continue; }
                    float t1 = (-half - o[axis]) / d[axis], t2 = (half - o[axis]) / d[axis];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter > exit) continue;
                nearest = enter;
                hit = new RaycastHit { collider = box };
            }
            return hit.collider != null;
        }

        /// <summary>
        /// Moves the non-kinematic bodies, then sends OnTriggerEnter when a body's box first
        /// overlaps a trigger box.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = Engine.Live<Rigidbody>();
            foreach (Rigidbody body in bodies)
            {
                if (body.isKinematic) continue;
                if (body.useGravity) body.velocity += gravity * dt;
                body.transform.position += body.velocity * dt;
                float spin = Math.Min(body.angularVelocity.magnitude, body.maxAngularVelocity);
                if (spin > 0) body.transform.rotation = Quaternion.AngleAxis(spin * dt * Mathf.Rad2Deg, body.angularVelocity) * body.transform.rotation;
            }
            List<BoxCollider> triggers = Engine.Live<BoxCollider>().FindAll(box => box.isTrigger);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Only OnTriggerEnter is sent, never OnTriggerStay or OnTriggerExit. Bodies pass
            // through solid boxes, and the overlap test uses world-axis bounds, so a rotated box
            // counts as touching sooner than it would in Unity.
            foreach (Rigidbody body in bodies)
            {
                BoxCollider own = body.GetComponent<BoxCollider>();
                if (own == null) continue;
                var a = own.Bounds();
                foreach (BoxCollider trigger in triggers)
                {
                    var b = trigger.Bounds();
                    if (trigger.gameObject == body.gameObject || a.max.x < b.min.x || b.max.x < a.min.x || a.max.y < b.min.y || b.max.y < a.min.y || a.max.z < b.min.z || b.max.z < a.min.z) continue;
                    now.Add((own, trigger));
                    if (overlaps.Contains((own, trigger))) continue;
                    body.gameObject.SendMessage("OnTriggerEnter", trigger);
                    trigger.gameObject.SendMessage("OnTriggerEnter", own);
                }
            }
            overlaps = now;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // The active camera tagged MainCamera.
        public static Camera main { get { return Engine.Live<Camera>().Find(c => c.gameObject.tag == "MainCamera"); } }

        // An orthographic projection through the camera's own right and up axes, centred on the screen.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            Quaternion r = transform.rotation;
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            return new Vector3(Screen.width / 2f + Vector3.Dot(d, r * Vector3.right) * pixelsPerUnit,
                               Screen.height / 2f + Vector3.Dot(d, r * Vector3.up) * pixelsPerUnit,
                               Vector3.Dot(d, r * Vector3.forward));
        }
    }
}

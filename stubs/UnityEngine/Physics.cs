// Stand-in for Unity's physics: every collider is a box, the object's world position ± |lossyScale| / 2.
// Each fixed step sends trigger and collision messages for overlapping pairs; Raycast finds the
// nearest box a ray enters. Rigidbodies only hold what the scripts set.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
        }
        internal Vector3 min { get { return transform.position - Extents(); } }
        internal Vector3 max { get { return transform.position + Extents(); } }
        Vector3 Extents() { var s = transform.lossyScale; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2; }
    }
    public class BoxCollider : Collider { }
    public class SphereCollider : Collider { }
    public class CapsuleCollider : Collider { }
    public class MeshCollider : Collider { public bool convex; }
    public class WheelCollider : Collider { }
    public class TerrainCollider : Collider { }

    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }
    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    // An orthographic camera looking along +z, one world unit per pixel, from its position.
    public class Camera : Behaviour
    {
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position + new Vector3(position.x, position.y, 0), Vector3.forward); }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static Physics() { Host.resets += () => contacts.Clear(); }

        static List<Collider> Live()
        {
            return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToList();
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        internal static void Step()
        {
            var live = Live();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Rigidbody ra = live[i].attachedRigidbody, rb = live[j].attachedRigidbody;
                    // isKinematic is not checked, so two kinematic bodies that overlap still get
                    // OnCollision messages, which Unity does not send.
                    if ((ra != null || rb != null) && ra != rb && Overlap(live[i], live[j])) now.Add((live[i], live[j]));
                }
            foreach (var p in now) Send(p, contacts.Contains(p) ? "Stay" : "Enter");
            foreach (var p in contacts.Where(p => !now.Contains(p) && live.Contains(p.Item1) && live.Contains(p.Item2)).ToList()) Send(p, "Exit");
            contacts = now;
        }

        static void Send((Collider a, Collider b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            SendTo(p.a, p.b, trigger, phase);
            SendTo(p.b, p.a, trigger, phase);
        }

        static void SendTo(Collider self, Collider other, bool trigger, string phase)
        {
            if (self.destroyed || other.destroyed) return;
            // The Collision holds only the other collider; Unity's contacts, relativeVelocity and
            // impulse are not members here.
            object arg = trigger ? (object)other : new Collision { collider = other };
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var g in targets)
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                    Host.Send(b, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit();
            var d = direction.normalized;
            float best = maxDistance;
            foreach (var c in Live())
            {
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                Vector3 min = c.min, max = c.max;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float o = k == 0 ? origin.x : k == 1 ? origin.y : origin.z;
                    float v = k == 0 ? d.x : k == 1 ? d.y : d.z;
                    float lo = k == 0 ? min.x : k == 1 ? min.y : min.z, hi = k == 0 ? max.x : k == 1 ? max.y : max.z;
                    if (Math.Abs(v) < 1e-9) { miss = o <= lo || o >= hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (miss || near > far || near <= 0 || near > best) continue;
                best = near;
                hitInfo = new RaycastHit { collider = c };
            }
            return hitInfo.collider != null;
        }
    }
}

// Stand-in for Unity's physics, plain: colliders are world-axis boxes (BoxCollider's center/size, a
// MeshCollider its mesh's bounds), Raycast finds the nearest one, a Rigidbody falls under gravity and stops
// on the first collider it meets, and collision and trigger messages go to both sides.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>Inspector value: the collider only reports OnTriggerEnter.</summary>
        public bool isTrigger;

        internal virtual bool LocalBox(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }

        /// <summary>
        /// Unity tests a box collider in its own rotation, but here the eight rotated and scaled
        /// corners are wrapped in a world-axis box, so a turned collider hits and overlaps over a
        /// larger area.
        /// </summary>
        internal bool WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 lmin, lmax;
            min = max = Vector3.zero;
            if (!LocalBox(out lmin, out lmax)) return false;
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Quaternion r = t.rotation;
            bool first = true;
            for (int i = 0; i < 8; i++)
            {
                Vector3 c = new Vector3((i & 1) == 0 ? lmin.x : lmax.x, (i & 2) == 0 ? lmin.y : lmax.y, (i & 4) == 0 ? lmin.z : lmax.z);
                Vector3 w = t.position + r * Vector3.Scale(s, c);
                if (first) { min = max = w; first = false; continue; }
                min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y), Math.Min(min.z, w.z));
                max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y), Math.Max(max.z, w.z));
            }
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override bool LocalBox(out Vector3 min, out Vector3 max)
        {
            min = center - size / 2; max = center + size / 2;
            return true;
        }
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// Unity tests a MeshCollider against the mesh's triangles, but this stub uses only the box
        /// around its vertices, and a missing or empty mesh gives no collider.
        /// </summary>
        internal override bool LocalBox(out Vector3 min, out Vector3 max)
        {
            min = max = Vector3.zero;
            MeshFilter f = GetComponent<MeshFilter>();
            if (f == null || f.mesh == null || f.mesh.vertices.Length == 0) return false;
            min = max = f.mesh.vertices[0];
            foreach (Vector3 v in f.mesh.vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public static class Physics
    {
        internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Scene.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components) { Collider col = c as Collider; if (col != null && col.enabled && !col.destroyed) list.Add(col); }
            return list;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            // Unity's default layer mask leaves out the Ignore Raycast layer, but -1 here takes
            // every layer.
            return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity, -1);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = distance;
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 min, max;
                float t;
                if (!c.WorldBox(out min, out max) || !Enter(ray, min, max, out t) || t > best) continue;
                best = t;
                hitInfo.collider = c; hitInfo.distance = t; hitInfo.point = ray.origin + ray.direction * t;
            }
            return hitInfo.collider != null;
        }

        // Where the ray enters the box; a ray that starts inside hits nothing, as in Unity.
        static bool Enter(Ray ray, Vector3 min, Vector3 max, out float tEnter)
        {
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) { tEnter = 0; return false; } continue; }
                float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
                t0 = Math.Max(t0, Math.Min(a, b)); t1 = Math.Min(t1, Math.Max(a, b));
            }
            tEnter = t0;
            return t0 <= t1 && t0 > 0;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin, amax, bmin, bmax;
            if (!a.WorldBox(out amin, out amax) || !b.WorldBox(out bmin, out bmax)) return false;
            return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
        }

        internal static void Step()
        {
            List<Collider> all = Colliders();
            foreach (GameObject go in Scene.objects.ToArray())
            {
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb == null || !go.activeInHierarchy) continue;
                Vector3 before = go.transform.position;
                rb.velocity = rb.velocity + gravity * Time.deltaTime;
                go.transform.position = before + rb.velocity * Time.deltaTime;
                Collider own = go.GetComponent<Collider>();
                if (own == null || !own.enabled) continue;
                foreach (Collider other in all)
                {
                    if (other.gameObject == go || other.isTrigger || own.isTrigger || other.transform.root == go.transform.root) continue;
                    if (!Overlap(own, other)) continue;
                    go.transform.position = before;
                    rb.velocity = Vector3.zero;
                    // A pair gets OnCollisionEnter only once until one side is destroyed, and no
                    // Stay or Exit message is sent; Unity sends Enter again after the bodies part.
                    if (!touching.Add((own, other))) break;
                    go.SendMessage("OnCollisionEnter", new Collision { collider = other }, SendMessageOptions.DontRequireReceiver);
                    other.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = own }, SendMessageOptions.DontRequireReceiver);
                    break;
                }
            }
            foreach (Collider trigger in all)
            {
                // Unity fires trigger messages only when one side has a Rigidbody, and it also
                // sends OnTriggerExit; here any overlapping pair fires Enter, and leaving only
                // clears the pair.
                if (!trigger.isTrigger || trigger.destroyed) continue;
                foreach (Collider other in all)
                {
                    if (other.isTrigger || other.destroyed || trigger.destroyed || other.gameObject == trigger.gameObject) continue;
                    bool now = Overlap(trigger, other), was = touching.Contains((trigger, other));
                    if (now && !was)
                    {
                        touching.Add((trigger, other));
                        trigger.gameObject.SendMessage("OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
                        other.gameObject.SendMessage("OnTriggerEnter", trigger, SendMessageOptions.DontRequireReceiver);
                    }
                    else if (!now && was) touching.Remove((trigger, other));
                }
            }
            touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
        }

        internal static void Reset() { touching.Clear(); }
    }
}

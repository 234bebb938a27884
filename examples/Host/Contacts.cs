using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The part of Unity's 2D physics that the engine stand-in leaves to its host: after each frame
    /// it finds the colliders whose shapes overlap, once their scripts have had Start, and sends
    /// them the trigger or collision messages (Enter, Stay, Exit), and it keeps a body held by a
    /// hinge joint at its connected body's anchor. There is no collision response.
    /// </summary>
    public static class Contacts
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        private static readonly Dictionary<object, Vector2> anchors = new Dictionary<object, Vector2>(ReferenceEqualityComparer.Instance);

        /// <summary>
        /// Runs count frames of 1/60 s, each followed by the contacts and joints.
        /// </summary>
        public static void Frames(int count)
        {
            for (int i = 0; i < count && !EngineHost.QuitRequested; i++)
            {
                EngineHost.Frame();
                Step();
            }
        }

        public static void Step()
        {
            Joints();
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToArray();
            Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                    if (Overlap(bounds[i], bounds[j]) && CanTouch(colliders[i], colliders[j])
                        && EngineHost.Started(colliders[i]) && EngineHost.Started(colliders[j]))
                        now.Add((colliders[i], colliders[j]));

            HashSet<(Collider2D, Collider2D)> before = touching;
            touching = now;
            foreach (var pair in now)
                Send(pair.Item1, pair.Item2, before.Contains(pair) ? "Stay" : "Enter");
            foreach (var pair in before)
                if (!now.Contains(pair) && pair.Item1 != null && pair.Item2 != null)
                    Send(pair.Item1, pair.Item2, "Exit");
        }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }

        /// <summary>
        /// As in Unity, a contact needs a body on either side; the colliders of one body, and two
        /// bodies held by a joint, never touch each other.
        /// </summary>
        private static bool CanTouch(Collider2D a, Collider2D b)
        {
            Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            return ra != rb && !Joined(ra, rb) && !Joined(rb, ra);
        }

        private static bool Joined(Rigidbody2D a, Rigidbody2D b)
        {
            return a != null && b != null && a.GetComponents<Joint2D>().Any(j => j.connectedBody == b);
        }

        private static void Send(Collider2D a, Collider2D b, string phase)
        {
            if (a == null || b == null)
                return;
            if (a.isTrigger || b.isTrigger)
                EngineHost.SendTrigger(a, b, phase);
            else
                EngineHost.SendCollision(a, b, phase);
        }

        /// <summary>
        /// A hinge on a moving body keeps its anchor on the connected body's anchor (taken where the
        /// two were when first seen, if the joint configures it itself).
        /// </summary>
        private static void Joints()
        {
            foreach (object gone in anchors.Keys.Where(k => (HingeJoint2D)k == null).ToArray())
                anchors.Remove(gone);
            foreach (HingeJoint2D joint in Object.FindObjectsOfType<HingeJoint2D>())
            {
                Rigidbody2D body = joint.GetComponent<Rigidbody2D>(), other = joint.connectedBody;
                if (!joint.enabled || body == null || other == null)
                    continue;
                Vector2 anchor;
                if (!anchors.TryGetValue(joint, out anchor))
                {
                    anchor = joint.autoConfigureConnectedAnchor
                        ? (Vector2)other.transform.InverseTransformPoint(joint.transform.TransformPoint(joint.anchor))
                        : joint.connectedAnchor;
                    anchors[joint] = anchor;
                }
                Vector3 offset = joint.transform.TransformPoint(joint.anchor) - joint.transform.position;
                body.position = other.transform.TransformPoint(anchor) - offset;
                body.velocity = Vector2.zero;
            }
        }
    }
}

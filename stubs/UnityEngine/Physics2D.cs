// Stands in for the Unity engine: 2D bodies, constant forces, colliders, joints and queries.
// Bodies integrate gravity, drag and forces each fixed step; queries use plain geometry (circles
// and axis-aligned boxes). There is no collision solver: contacts are delivered with
// EngineHost.SendTrigger and EngineHost.SendCollision.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse,
    }

    /// <summary>
    /// Unity's JointLimitState2D also has EqualLimits, which this stub lacks.
    /// </summary>
    public enum JointLimitState2D
    {
        Inactive,
        LowerLimit,
        UpperLimit,
    }

    /// <summary>
    /// A body that moves its transform. Force adds force / mass * fixed step to the velocity,
    /// Impulse adds force / mass. The turning inertia is that of a unit box (mass / 6).
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float drag;
        public float angularDrag = 0.05f;
        public float gravityScale = 1;
        public bool freezeRotation;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
            set
            {
                Vector3 e = transform.eulerAngles;
                transform.eulerAngles = new Vector3(e.x, e.y, value);
            }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (!freezeRotation)
                angularVelocity += torque / (mass / 6f) * Mathf.Rad2Deg * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }

        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force)
        {
            AddForce(force, mode);
            Vector2 arm = position - this.position;
            AddTorque(arm.x * force.y - arm.y * force.x, mode);
        }

        internal void Step(float dt)
        {
            velocity += Physics2D.gravity * gravityScale * dt;
            velocity *= 1f / (1f + drag * dt);
            angularVelocity = freezeRotation ? 0 : angularVelocity / (1f + angularDrag * dt);
            if (velocity != Vector2.zero)
                position += velocity * dt;
            if (angularVelocity != 0)
                rotation += angularVelocity * dt;
        }
    }

    /// <summary>
    /// Pushes its object's body each fixed step with force, plus relativeForce turned by the
    /// object's rotation.
    /// </summary>
    public class ConstantForce2D : Behaviour
    {
        public Vector2 force;
        public Vector2 relativeForce;

        internal void Apply(Rigidbody2D body)
        {
            if (enabled)
                body.AddForce(force + (Vector2)(transform.rotation * relativeForce));
        }
    }

    /// <summary>
    /// A collider's shape is a circle or an axis-aligned box around its transform, scaled by the
    /// transform.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody2D>(); }
        }

        /// <summary>
        /// The shape sits exactly at the transform's position, because this stub has no collider
        /// offset. In Unity, a collider's offset is added to that position.
        /// </summary>
        internal Vector2 Center
        {
            get { return transform.position; }
        }

        internal Vector2 ScaleXY
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        /// <summary>
        /// The circle's world radius, or -1 for a box shape.
        /// </summary>
        internal virtual float Radius
        {
            get { return -1; }
        }

        public virtual Bounds bounds
        {
            get { return new Bounds(Center, Vector3.zero); }
        }

        internal bool OverlapsCircle(Vector2 center, float radius)
        {
            if (Radius >= 0)
                return Vector2.Distance(Center, center) <= radius + Radius;
            Bounds b = bounds;
            Vector2 closest = new Vector2(Mathf.Clamp(center.x, b.min.x, b.max.x), Mathf.Clamp(center.y, b.min.y, b.max.y));
            return Vector2.Distance(closest, center) <= radius;
        }

        internal bool Overlaps(Collider2D other)
        {
            if (Radius >= 0)
                return other.OverlapsCircle(Center, Radius);
            if (other.Radius >= 0)
                return OverlapsCircle(other.Center, other.Radius);
            Bounds a = bounds, b = other.bounds;
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }

        /// <summary>
        /// Distance along the unit direction to the shape, 0 when the origin is inside, or -1.
        /// </summary>
        internal float Cast(Vector2 origin, Vector2 dir, out Vector2 normal)
        {
            normal = -dir;
            if (Radius >= 0)
            {
                Vector2 m = origin - Center;
                float b = Vector2.Dot(m, dir), c = m.sqrMagnitude - Radius * Radius;
                if (c <= 0)
                    return 0;
                float disc = b * b - c;
                if (b > 0 || disc < 0)
                    return -1;
                float t = -b - (float)Math.Sqrt(disc);
                normal = (origin + dir * t - Center).normalized;
                return t;
            }
            Bounds box = bounds;
            if (box.min.x <= origin.x && origin.x <= box.max.x && box.min.y <= origin.y && origin.y <= box.max.y)
                return 0;
            float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
            for (int axis = 0; axis < 2; axis++)
            {
                float o = axis == 0 ? origin.x : origin.y, d = axis == 0 ? dir.x : dir.y;
                float lo = axis == 0 ? box.min.x : box.min.y, hi = axis == 0 ? box.max.x : box.max.y;
                if (Math.Abs(d) < 1e-9f)
                {
                    if (o < lo || o > hi)
                        return -1;
                    continue;
                }
                float t1 = (lo - o) / d, t2 = (hi - o) / d;
                if (Math.Min(t1, t2) > enter)
                {
                    enter = Math.Min(t1, t2);
                    normal = axis == 0 ? new Vector2(-Math.Sign(d), 0) : new Vector2(0, -Math.Sign(d));
                }
                exit = Math.Min(exit, Math.Max(t1, t2));
            }
            return enter <= exit && enter >= 0 ? enter : -1;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            // The box keeps its axis alignment when the object turns, unlike Unity, where a
            // BoxCollider2D rotates with its transform.
            get { return new Bounds(Center, new Vector2(size.x * ScaleXY.x, size.y * ScaleXY.y)); }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius
        {
            get { return radius * Math.Max(ScaleXY.x, ScaleXY.y); }
        }

        public override Bounds bounds
        {
            get { return new Bounds(Center, new Vector2(Radius * 2, Radius * 2)); }
        }
    }

    /// <summary>
    /// Treated as the box around its points.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0.5f, 0.5f), new Vector2(-0.5f, 0.5f) };

        public override Bounds bounds
        {
            get
            {
                float minX = points.Min(p => p.x), maxX = points.Max(p => p.x);
                float minY = points.Min(p => p.y), maxY = points.Max(p => p.y);
                Vector2 center = transform.TransformPoint(new Vector2((minX + maxX) / 2, (minY + maxY) / 2));
                return new Bounds(center, new Vector2((maxX - minX) * ScaleXY.x, (maxY - minY) * ScaleXY.y));
            }
        }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    /// <summary>
    /// What a script learns about a contact: the other side (collider, body, object) and one
    /// contact point.
    /// </summary>
    public class Collision2D
    {
        public readonly Collider2D collider;
        public readonly Vector2 relativeVelocity;
        public readonly ContactPoint2D[] contacts;

        internal Collision2D(Collider2D other, Vector2 relativeVelocity, Vector2 point, Vector2 normal)
        {
            collider = other;
            this.relativeVelocity = relativeVelocity;
            contacts = new[] { new ContactPoint2D { point = point, normal = normal } };
        }

        public Rigidbody2D rigidbody
        {
            get { return collider.attachedRigidbody; }
        }

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public Vector2 normal;
        public float distance;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    /// <summary>
    /// Joints here only hold their fields. Physics2D.Step never reads them, so no constraint or
    /// motor acts on the bodies. In Unity, joints link bodies and drive their motors during the
    /// physics step.
    /// </summary>
    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
    }

    public class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor;
        public Vector2 connectedAnchor;
        public bool autoConfigureConnectedAnchor = true;
    }

    /// <summary>
    /// Holds its settings; the angle is the body's rotation relative to the connected body.
    /// </summary>
    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
        public JointMotor2D motor;

        public float jointAngle
        {
            get
            {
                float own = transform.eulerAngles.z;
                return Mathf.DeltaAngle(connectedBody != null ? connectedBody.rotation : 0, own);
            }
        }

        public JointLimitState2D limitState
        {
            // The value is fixed at Inactive in this stub. Unity reports LowerLimit or UpperLimit
            // when the joint sits at a limit.
            get { return JointLimitState2D.Inactive; }
        }
    }

    public class SliderJoint2D : AnchoredJoint2D
    {
        public JointMotor2D motor;
    }

    public class WheelJoint2D : AnchoredJoint2D
    {
        public JointMotor2D motor;
    }

    /// <summary>
    /// Gravity, the constant forces, the body step and the geometric queries over the enabled
    /// colliders of active objects.
    /// </summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        public static Vector2 gravity = new Vector2(0, -9.81f);

        private static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        internal static void Reset()
        {
            gravity = new Vector2(0, -9.81f);
            ignored.Clear();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in EngineHost.FindAll(typeof(Rigidbody2D)).ToArray())
            {
                body.GetComponent<ConstantForce2D>()?.Apply(body);
                body.Step(dt);
            }
        }

        private static IEnumerable<Collider2D> Colliders(int layerMask)
        {
            return EngineHost.FindAll(typeof(Collider2D)).Cast<Collider2D>()
                .Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0);
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
        {
            return Colliders(layerMask).Where(c => c.OverlapsCircle(point, radius)).ToArray();
        }

        /// <summary>
        /// The nearest collider along the ray; one containing the origin is hit at distance 0.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D best = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            foreach (Collider2D c in Colliders(layerMask))
            {
                Vector2 normal;
                float t = c.Cast(origin, dir, out normal);
                if (t >= 0 && t <= distance && (best.collider == null || t < best.distance))
                {
                    best = new RaycastHit2D { collider = c, point = origin + dir * t, normal = normal, distance = t };
                }
            }
            return best;
        }

        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, Vector2.Distance(start, end), layerMask);
        }

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2)
        {
            ignored.Add((collider1, collider2));
            ignored.Add((collider2, collider1));
        }

        /// <summary>
        /// Whether the collider overlaps another enabled collider on the layers, other than one
        /// set to be ignored.
        /// </summary>
        public static bool IsTouchingLayers(Collider2D collider, int layerMask)
        {
            // The shapes are tested at the moment of the call, and triggers count as well. Unity
            // instead answers from the contacts found at the last physics step, so a collider
            // moved since then can give a different result there.
            return collider.enabled && collider.gameObject.activeInHierarchy && Colliders(layerMask)
                .Any(c => c != collider && !ignored.Contains((collider, c)) && collider.Overlaps(c));
        }
    }
}

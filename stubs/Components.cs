// Stand-in for UnityEngine's built-in components: Transform, RectTransform, Renderer,
// SpriteRenderer, Camera, Rigidbody2D and the circle collider. Positions are kept as world values;
// nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        /// <summary>
        /// A plain world-space field: moving a parent here leaves its children where they are,
        /// unlike Unity, where children move with their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        [NonSerialized] Transform _parent;
        [NonSerialized] readonly List<Transform> children = new List<Transform>();

        public Vector3 up => rotation * Vector3.up;

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
        /// <summary>
        /// Built from sizeDelta alone, unlike Unity, whose rect also depends on the anchors.
        /// </summary>
        public Rect rect => new Rect(sizeDelta.x, sizeDelta.y);
    }

    public class Renderer : Behaviour
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1f, 1f, 1f);
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.CompareTag("MainCamera"));

        /// <summary>
        /// Gives an empty ray whatever the point, unlike Unity, which casts from the camera through
        /// that screen point.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray();
    }

    /// <summary>
    /// Mass 1 and no world gravity; the engine integrates it once a frame, before the collisions.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        /// <summary>Degrees a second.</summary>
        public float angularVelocity;
        Vector2 force;
        float torque;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }

        /// <summary>Degrees about z.</summary>
        public float rotation
        {
            get => (float)(2 * Math.Atan2(transform.rotation.z, transform.rotation.w) * 180 / Math.PI);
            set => transform.rotation = Quaternion.Euler(0f, 0f, value);
        }

        public void AddForce(Vector2 value) => force += value;

        public void AddTorque(float value) => torque += value;

        internal void Integrate(float deltaTime)
        {
            CircleCollider2D circle = GetComponent<CircleCollider2D>();
            float radius = circle ? circle.worldRadius : 1f;
            linearVelocity += force * deltaTime;
            // the inertia of a disc of mass 1; the turn comes in radians and is kept in degrees
            angularVelocity += (float)(torque / (0.5f * radius * radius) * deltaTime * 180 / Math.PI);
            position += linearVelocity * deltaTime;
            rotation += angularVelocity * deltaTime;
            force = Vector2.zero;
            torque = 0f;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float worldRadius => radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y));
    }

    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
    }
}

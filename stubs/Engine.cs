// Stand-in for the Unity engine's player loop, its Time and its 2D physics step: frames run only
// when the host (example/ or a test) calls Step or Run. Circles only; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static HashSet<(CircleCollider2D, CircleCollider2D)> contacts = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        internal static int frame;

        /// <summary>
        /// The components of type T on active objects, in creation order.
        /// </summary>
        internal static IEnumerable<T> Components<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>());

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Step(1f / 60);
        }

        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            for (int i = 0; i < behaviours.Count; i++)
            {
                if (behaviours[i].started || !Runs(behaviours[i])) continue;
                behaviours[i].started = true;
                behaviours[i].Send("Start");
            }
            // Physics runs once a frame with the frame's deltaTime, and no FixedUpdate or
            // LateUpdate is ever sent, unlike Unity's fixed-step loop.
            Physics(deltaTime);
            foreach (MonoBehaviour behaviour in behaviours.ToArray())
            {
                if (behaviour.started && Runs(behaviour)) behaviour.Send("Update");
            }
            foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.owner) invoke.owner.Send(invoke.method);
            }
            foreach (Coroutine coroutine in coroutines.Where(c => c.Due).ToArray()) coroutine.Advance();
            foreach (Object o in destroyQueue) Kill(o);
            destroyQueue.Clear();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            invokes.RemoveAll(i => !i.owner);
            coroutines.RemoveAll(c => c.Done);
        }

        /// <summary>
        /// Destroys every object and sets the time back, so that one process can play game after game.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject o in objects) Kill(o);
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            contacts.Clear();
            frame = 0;
            Time.time = Time.deltaTime = 0f;
        }

        static bool Runs(MonoBehaviour behaviour) => behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is MonoBehaviour behaviour && behaviour.awoken) behaviour.Send("OnDestroy");
            o.destroyed = true;
            if (o is GameObject gameObject)
            {
                foreach (MonoBehaviour component in gameObject.components.OfType<MonoBehaviour>().Where(b => b.awoken)) component.Send("OnDestroy");
                foreach (Component component in gameObject.components) component.destroyed = true;
                foreach (Transform child in gameObject.transform) Kill(child.gameObject);
                gameObject.transform.parent = null;
            }
            else if (o is Component component)
            {
                component.gameObject.components.Remove(component);
            }
        }

        /// <summary>
        /// Prints what a message throws, as Unity's console would, and lets the frame go on.
        /// </summary>
        internal static void Call(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e as TargetInvocationException)?.InnerException ?? e);
            }
        }

        static void SendAll(GameObject target, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray()) behaviour.Send(message, argument);
        }

        static void Physics(float deltaTime)
        {
            foreach (Rigidbody2D body in Components<Rigidbody2D>().ToArray()) body.Integrate(deltaTime);
            CircleCollider2D[] colliders = Components<CircleCollider2D>().Where(c => c.enabled).ToArray();
            Rigidbody2D[] bodies = colliders.Select(c => c.GetComponent<Rigidbody2D>()).ToArray();
            var touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    CircleCollider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = bodies[i], bodyB = bodies[j];
                    float reach = a.worldRadius + b.worldRadius;
                    if (a.gameObject == b.gameObject || bodyA == null && bodyB == null) continue;
                    if (((Vector2)(a.transform.position - b.transform.position)).magnitude >= reach) continue;
                    // Triggers get only OnTriggerStay2D, each frame while they overlap; unlike
                    // Unity, no OnTriggerEnter2D or OnTriggerExit2D is sent.
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendAll(a.gameObject, "OnTriggerStay2D", b);
                        SendAll(b.gameObject, "OnTriggerStay2D", a);
                        continue;
                    }
                    touching.Add((a, b));
                    // Only OnCollisionEnter2D is sent, on the first overlapping frame; there is no
                    // OnCollisionStay2D or OnCollisionExit2D as in Unity.
                    if (!contacts.Contains((a, b)))
                    {
                        SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                    // Two bodies that overlap get the enter messages but are not pushed apart,
                    // unlike Unity, which resolves the contact.
                    if (bodyA == null) PushOut(bodyB, b, a, reach);
                    else if (bodyB == null) PushOut(bodyA, a, b, reach);
                }
            }
            contacts = touching;
        }

        /// <summary>
        /// Moves a body out of a collider that has none, along the line of centres, and takes away the
        /// part of its velocity that points into that collider.
        /// </summary>
        static void PushOut(Rigidbody2D body, CircleCollider2D own, CircleCollider2D other, float reach)
        {
            Vector3 normal = (Vector2)(own.transform.position - other.transform.position);
            normal = normal.sqrMagnitude > 0f ? normal.normalized : Vector3.up;
            body.position = other.transform.position + normal * reach;
            float inwards = body.linearVelocity.x * normal.x + body.linearVelocity.y * normal.y;
            if (inwards < 0f) body.linearVelocity -= (Vector2)(normal * inwards);
        }
    }
}

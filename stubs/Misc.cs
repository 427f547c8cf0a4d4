// Stand-in for UnityEngine's Debug, SerializeField and the mouse ray pieces that only
// src/TestPlanet.cs names (nothing calls it: they need only compile).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public static class Input
    {
        public static Vector3 mousePosition => Vector3.zero;
    }

    public struct Ray
    {
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform;
    }

    public static class Physics2D
    {
        /// <summary>
        /// Always an empty hit whatever the ray, unlike Unity, which reports the first 2D collider
        /// on the ray.
        /// </summary>
        public static RaycastHit2D GetRayIntersection(Ray ray, float distance, int layerMask) => new RaycastHit2D();
    }

    public static class LayerMask
    {
        public static int GetMask(params string[] layerNames) => 0;
    }
}

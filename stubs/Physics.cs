// Plain stand-in of the Unity engine's physics, not the engine: circle colliders, their trigger
// messages and 2D raycasts; the world holds no 3D colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class CircleCollider2D : Collider2D
{
    public float radius = 0.5f;
}

public class Rigidbody2D : Component
{
    public Vector2 position => transform.position;

    public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
}

public struct RaycastHit2D
{
    public Collider2D collider;
}

public static class Physics2D
{
    static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

    static Vector2 Centre(Collider2D c) => c.transform.position;

    /// <summary>
    /// The nearest enabled solid collider along the ray; one that holds the origin is hit at once.
    /// </summary>
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
    {
        direction = direction.normalized;
        var hit = new RaycastHit2D();
        float nearest = float.PositiveInfinity;
        foreach (var c in Object.FindObjectsOfType<CircleCollider2D>())
        {
            if (!c.enabled || c.isTrigger) { continue; }
            var toCentre = Centre(c) - origin;
            float along = toCentre.x * direction.x + toCentre.y * direction.y;
            float miss = toCentre.sqrMagnitude - along * along, r2 = c.radius * c.radius;
            float distance = toCentre.sqrMagnitude <= r2 ? 0 : along < 0 || miss > r2 ? float.PositiveInfinity : along - MathF.Sqrt(r2 - miss);
            if (distance < nearest) { nearest = distance; hit.collider = c; }
        }
        return hit;
    }

    /// <summary>
    /// Sends OnTriggerEnter2D and OnTriggerExit2D to both sides of each pair of overlapping
    /// colliders, at least one of them a trigger, that starts or stops overlapping.
    /// </summary>
    internal static void TriggerPass()
    {
        var colliders = Object.FindObjectsOfType<CircleCollider2D>().Where(c => c.enabled).ToArray();
        var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
        for (int i = 0; i < colliders.Length; i++)
        {
            for (int j = i + 1; j < colliders.Length; j++)
            {
                var (a, b) = (colliders[i], colliders[j]);
                if ((a.isTrigger || b.isTrigger) && (Centre(a) - Centre(b)).magnitude < a.radius + b.radius) { now.Add((a, b)); }
            }
        }
        foreach (var (a, b) in now.Except(touching)) { Tell("OnTriggerEnter2D", a, b); Tell("OnTriggerEnter2D", b, a); }
        foreach (var (a, b) in touching.Except(now)) { Tell("OnTriggerExit2D", a, b); Tell("OnTriggerExit2D", b, a); }
        touching = now;
    }

    static void Tell(string message, Collider2D to, Collider2D other)
    {
        foreach (var behaviour in to.gameObject.components.OfType<MonoBehaviour>().ToArray()) { behaviour.Send(message, other); }
    }
}

public record struct Ray(Vector3 origin, Vector3 direction);

public struct RaycastHit
{
    public Vector3 point;
}

public static class Physics
{
    /// <summary>
    /// The world holds no 3D colliders, so nothing is hit.
    /// </summary>
    public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
    {
        hitInfo = default;
        return false;
    }
}

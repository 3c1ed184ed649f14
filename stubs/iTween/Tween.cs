// A plain stand-in for iTween's GameObject extensions MoveTo (along a path) and RotateTo: a small
// component moves or turns the object each frame over the given time, after the delay, then goes.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum EaseType
{
    linear,
    easeInQuad
}

public static class TweenExtensions
{
    /// <summary>Moves from the current position through each point of the path, at even speed along it.</summary>
    public static void MoveTo(this GameObject target, Transform[] path, float time, float delay, EaseType easeType)
    {
        var points = new List<Vector3>();
        target.AddComponent<Tween>().Set(time, delay, easeType,
            () =>
            {
                points.Add(target.transform.position);
                foreach (Transform point in path) points.Add(point.position);
            },
            t => target.transform.position = Tween.AlongPath(points, t));
    }

    /// <summary>Turns to the given Euler angles, each by the shorter way.</summary>
    public static void RotateTo(this GameObject target, Vector3 rotation, float time, float delay)
    {
        Vector3 from = Vector3.zero;
        target.AddComponent<Tween>().Set(time, delay, EaseType.linear,
            () => from = target.transform.rotation.eulerAngles,
            t => target.transform.rotation = Quaternion.Euler(
                Tween.LerpAngle(from.x, rotation.x, t), Tween.LerpAngle(from.y, rotation.y, t), Tween.LerpAngle(from.z, rotation.z, t)));
    }
}

/// <summary>The component that runs one MoveTo or RotateTo and removes itself at the end.</summary>
public class Tween : MonoBehaviour
{
    float time, delay, elapsed;
    EaseType easeType;
    Action begin;
    Action<float> apply;
    bool begun;

    internal void Set(float time, float delay, EaseType easeType, Action begin, Action<float> apply)
    {
        this.time = time;
        this.delay = delay;
        this.easeType = easeType;
        this.begin = begin;
        this.apply = apply;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!begun)
        {
            begun = true;
            begin();
        }
        float t = time <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / time);
        apply(easeType == EaseType.easeInQuad ? t * t : t);
        if (t >= 1f) Destroy(this);
    }

    /// <summary>From a towards b in degrees, the shorter way round.</summary>
    internal static float LerpAngle(float a, float b, float t)
    {
        float delta = ((b - a) % 360f + 540f) % 360f - 180f;
        return a + delta * t;
    }

    internal static Vector3 AlongPath(List<Vector3> points, float t)
    {
        float total = 0f;
        for (int i = 1; i < points.Count; i++) total += Vector3.Distance(points[i - 1], points[i]);
        float left = t * total;
        for (int i = 1; i < points.Count; i++)
        {
            float length = Vector3.Distance(points[i - 1], points[i]);
            if (left <= length && length > 0f) return Vector3.Lerp(points[i - 1], points[i], left / length);
            left -= length;
        }
        return points[points.Count - 1];
    }
}

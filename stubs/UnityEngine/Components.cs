// Stand-in for the Unity engine (not Unity): the built-in components, assets and attributes that the game's scripts use.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class AudioClip : Object { }

public static class AudioListener
{
    public static bool pause;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop, playOnAwake = true;
    public bool isPlaying { get; private set; }

    internal override void Live(bool on) => isPlaying = on && playOnAwake && clip;

    public void Play() => isPlaying = clip;

    public void Stop() => isPlaying = false;
}

/// <summary>
/// No members here, unlike Unity's LightType.
/// </summary>
public enum LightType { }

public class Light : Behaviour
{
    public float intensity = 1;
}

public class Rigidbody : Component
{
    public float mass = 1;
}

// The only physics: a trigger notices the colliders whose position is within its radius.
public class Collider : Behaviour
{
    public bool isTrigger;
    public float radius = 1;
}

public class MeshFilter : Component { }

public class Material : Object
{
    Dictionary<string, Color> colors = new Dictionary<string, Color>();

    public void SetColor(string name, Color color) => colors[name] = color;

    public Color GetColor(string name) => colors.GetValueOrDefault(name);
}

public class Renderer : Component
{
    Material own;

    public Material material
    {
        get => own ?? (own = new Material());
        set => own = value;
    }
}

public class MeshRenderer : Renderer { }

public class Camera : Behaviour
{
    static Matrix4x4 defaultProjection = Matrix4x4.Scale(new Vector3(1, 1, 1));
    public Matrix4x4 projectionMatrix = defaultProjection;

    public void ResetProjectionMatrix() => projectionMatrix = defaultProjection;

    /// <summary>
    /// Does nothing here; in Unity it makes the view follow the camera's transform again.
    /// </summary>
    public void ResetWorldToCameraMatrix() { }
}

public static class GL
{
    public static bool invertCulling;
}

public class WWW
{
    public string error = "no network";

    /// <summary>
    /// The url is ignored and error stays set; Unity's WWW downloads it.
    /// </summary>
    public WWW(string url) { }
}

public class SpaceAttribute : Attribute { }

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class RangeAttribute : Attribute
{
    public RangeAttribute(float min, float max) { }
}

public class HideInInspectorAttribute : Attribute { }

public class RequireComponent : Attribute
{
    public RequireComponent(Type type) { }
}

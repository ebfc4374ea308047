// Plain stand-in of the Unity engine's animation, rendering, audio and UI components, not the engine:
// each keeps what it was told so that a run or a test can read it back.
using System.Collections.Generic;

namespace UnityEngine;

public class Animator : Behaviour
{
    public readonly List<string> triggers = new List<string>();

    public void SetTrigger(string name) => triggers.Add(name);
}

public class SpriteRenderer : Component
{
    public bool flipX;
}

public class LineRenderer : Behaviour
{
    Vector3[] positions = new Vector3[2];
    public float startWidth, endWidth;

    public void SetPositions(Vector3[] positions) => this.positions = (Vector3[])positions.Clone();
    public void SetPosition(int index, Vector3 position) => positions[index] = position;
    public Vector3 GetPosition(int index) => positions[index];
    public void SetWidth(float start, float end) => (startWidth, endWidth) = (start, end);
}

public class AudioSource : Behaviour
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
}

public class Canvas : Behaviour
{
}

// Plain stand-in of UnityEngine.Events, not the engine: an event calls its listeners in order.
namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);
public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

/// <summary>
/// Only runtime listeners exist here; Unity also calls listeners set in the inspector.
/// </summary>
[System.Serializable]
public class UnityEvent
{
    UnityAction calls;
    public void AddListener(UnityAction call) => calls += call;
    public void Invoke() => calls?.Invoke();
}

[System.Serializable]
public class UnityEvent<T0>
{
    UnityAction<T0> calls;
    public void AddListener(UnityAction<T0> call) => calls += call;
    public void Invoke(T0 arg0) => calls?.Invoke(arg0);
}

[System.Serializable]
public class UnityEvent<T0, T1>
{
    UnityAction<T0, T1> calls;
    public void AddListener(UnityAction<T0, T1> call) => calls += call;
    public void Invoke(T0 arg0, T1 arg1) => calls?.Invoke(arg0, arg1);
}

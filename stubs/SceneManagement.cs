// Plain stand-in of UnityEngine.SceneManagement, not the engine: scenes are not written, so loading
// one unloads the objects of the scene before it and makes the name the active scene.
namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name { get; internal set; }
}

public static class SceneManager
{
    static Scene active;

    public static Scene GetActiveScene() => active;

    public static void LoadScene(string sceneName)
    {
        GameObject.UnloadScene();
        active = new Scene { name = sceneName };
    }
}

using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in keeps one scene for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    static string ActiveScene => SceneManager.GetActiveScene().name;

    [Fact]
    public void ScreenButtonsMakeTheGivenSceneActive()
    {
        new GameObject("Menu").AddComponent<MainMenu>().StartGame("Level");
        Assert.Equal("Level", ActiveScene);
        new GameObject("Game over").AddComponent<GameOver>().GameOverLoad("MainMenu");
        Assert.Equal("MainMenu", ActiveScene);
        new GameObject("Ending").AddComponent<Ending>().GameEndLoad("End");
        Assert.Equal("End", ActiveScene);
        new GameObject("Ending").AddComponent<Ending>().MainMenuLoad("MainMenu");
        Assert.Equal("MainMenu", ActiveScene);
    }

    [Fact]
    public void LaserDrawsTheBeamAndStopHidesIt()
    {
        SceneManager.LoadScene("Laser");
        var laser = new GameObject("Laser").AddComponent<LaserScript>();
        Engine.Frame();
        var line = laser.GetComponent<LineRenderer>();

        laser.ShootLaserFromTargetPosition(new Vector3(1, 1, 0), new Vector3(2, 0, 0), 5);
        Assert.Equal(new Vector3(1, 1, 0), line.GetPosition(0));
        // The end is the start plus the normalized direction times the length: (1, 1) + (1, 0) × 5
        // = (6, 1).
        Assert.Equal(new Vector3(6, 1, 0), line.GetPosition(1));
        Assert.True(line.enabled);

        laser.StopLaser();
        Assert.False(line.enabled);
        // Stopping only hides the line; the end point stays.
        Assert.Equal(new Vector3(6, 1, 0), line.GetPosition(1));
    }

    [Fact]
    public void LightManagerHoldsTheLightsAndStaysTheOnlyInstance()
    {
        SceneManager.LoadScene("Lights");
        var lamps = new[] { new GameObject("Lamp").AddComponent<Light2D>(), new GameObject("Lamp").AddComponent<Light2D>() };
        var first = new GameObject("Manager").AddComponent<LightManager>();
        Assert.Same(first, LightManager.Instance);
        // Lights made before the manager are in its list, in creation order.
        Assert.Equal(lamps, Level.Field<List<Light2D>>(first, "lights"));

        var second = new GameObject("Manager").AddComponent<LightManager>();
        Assert.False(second.SetInstance());
        Assert.Same(first, LightManager.Instance);

        // Loading a scene again lets a new manager become the instance.
        SceneManager.LoadScene("Lights");
        var third = new GameObject("Manager").AddComponent<LightManager>();
        Assert.Same(third, LightManager.Instance);
    }
}

using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    static string ActiveScene => SceneManager.GetActiveScene().name;

    static Level Load()
    {
        SceneManager.LoadScene("Level");
        return Level.Build();
    }

    [Fact]
    public void MoveInputMovesAndTurnsThePlayer()
    {
        var level = Load();
        var animator = level.player.GetComponent<Animator>();
        level.Walk(1, 0, 0.02f);
        // One frame at move speed 4: 4 × 0.02 = 0.08 units.
        Assert.Equal(4 * 0.02f, level.player.transform.position.x, 5);
        Assert.Equal("WalkRight", animator.triggers[^1]);
        Assert.True(level.player.GetComponent<SpriteRenderer>().flipX);
        level.Walk(0, 1, 0.02f);
        Assert.Equal("WalkUp", animator.triggers[^1]);
    }

    [Fact]
    public void SprintRunsOutAndRechargesBeforeTheNextPress()
    {
        var level = Load();
        // 0.5 s of sprint is 25 frames and 1 s of recharge is 50, so the waits below stay short.
        Level.Set(level.player, "maxSprintTime", 0.5f);
        Level.Set(level.player, "sprintRechargeTime", 1f);
        int exhaustedOn = 0, rechargedOn = 0;
        Level.Field<UnityEvent>(level.player, "OnExhaustStart").AddListener(() => exhaustedOn = Environment.CurrentManagedThreadId);
        Level.Field<UnityEvent>(level.player, "OnExhaustEnd").AddListener(() => rechargedOn = Environment.CurrentManagedThreadId);
        float Step()
        {
            float before = level.player.transform.position.x;
            level.Walk(1, 0, 0.02f);
            return level.player.transform.position.x - before;
        }
        // Runs still frames until the listener has run, and gives the thread that it ran on.
        int Until(Func<int> ranOn)
        {
            for (int i = 0; i < 500 && ranOn() == 0; i++) { Thread.Sleep(10); level.Walk(0, 0, 0.02f); }
            return ranOn();
        }

        level.Sprint();
        // Sprinting doubles the step: 0.16 units a frame against 0.08.
        Assert.Equal(0.16f, Step(), 4);
        // The exhaust events must come on the thread that runs the frames.
        Assert.Equal(Environment.CurrentManagedThreadId, Until(() => exhaustedOn));
        Assert.Equal(0.08f, Step(), 4);
        level.Sprint();
        // A press while recharging gives no sprint.
        Assert.Equal(0.08f, Step(), 4);
        Assert.Equal(Environment.CurrentManagedThreadId, Until(() => rechargedOn));
        // A release and then a new press after recharging sprint again.
        level.Sprint(performed: false);
        Assert.Equal(0.08f, Step(), 4);
        level.Sprint();
        Assert.Equal(0.16f, Step(), 4);
    }

    [Fact]
    public void PlayerPicksUpTheItemAndNoOtherColliderDoes()
    {
        var level = Load();
        // The decoy has the Player tag and overlaps the chalk's trigger, yet the chalk must stay
        // in place.
        var decoy = Level.Collide(Level.Place("Decoy", 3, 0), 0.4f, false);
        decoy.tag = "Player";
        level.Walk(0, 0, 0.02f);
        Assert.True(level.item.gameObject.activeSelf);

        decoy.SetActive(false);
        // One second at speed 4 takes the player from x = 0 to 4, across the chalk at 3.
        level.Walk(1, 0, 1);
        Assert.Equal(new[] { level.item }, Level.Field<List<Item>>(level.player, "pickedUpItems"));
        Assert.False(level.item.gameObject.activeSelf);
        Assert.False(level.item.GetComponent<Light2D>().enabled);
    }

    [Fact]
    public void StudentTakesTheWantedItemOnce()
    {
        var level = Load();
        var canvas = level.dialogue.GetComponent<Canvas>();
        string questText = Level.Field<string>(level.student, "questText");
        string thanksText = Level.Field<string>(level.student, "thanksText");
        // Goes round the chalk: down to y = -2, right to x = 6, then up to the student at (6, 0),
        // so the quest text shows without the chalk.
        level.Walk(0, -1, 0.5f);
        level.Walk(1, 0, 1.5f);
        level.Walk(0, 1, 0.5f);
        Assert.True(canvas.gameObject.activeSelf && canvas.enabled);
        Assert.Equal(questText, level.dialogue.text);
        // Stepping 2 units away hides the box again.
        level.Walk(0, -1, 0.5f);
        Assert.False(canvas.gameObject.activeSelf || canvas.enabled);

        // Left to x = 3, up over the chalk, then right to the student with it.
        level.Walk(-1, 0, 0.75f);
        level.Walk(0, 1, 0.5f);
        level.Walk(1, 0, 0.75f);
        Assert.Equal(thanksText, level.dialogue.text);
        Assert.False(Level.Field<GameObject>(level.student, "permanentLight").activeSelf);
        Assert.True(level.student.GetComponent<AudioSource>().isPlaying);
        Assert.Empty(Level.Field<List<Item>>(level.player, "pickedUpItems"));

        // A second visit keeps the thanks text.
        level.Walk(0, -1, 0.5f);
        level.Walk(0, 1, 0.5f);
        Assert.Equal(thanksText, level.dialogue.text);
    }

    [Fact]
    public void LightTurnsToDangerColourWhileATeacherIsInside()
    {
        var level = Load();
        var light = level.ceilingLight.GetComponent<Light2D>();
        var defaultColor = light.color;
        level.Walk(0, 0, 0.04f);
        Assert.Equal(Color.red, light.color);
        // (5, 20) is 15 units from the light at (5, 5), beyond its 3.5 radius.
        level.teacher.transform.position = new Vector3(5, 20, 0);
        level.Walk(0, 0, 0.02f);
        Assert.Equal(defaultColor, light.color);
    }

    [Fact]
    public void TeacherInTheLightSpotsThePlayerUnlessBlockedOrOff()
    {
        var level = Load();
        // The cupboard at (5, 3) lies between the player's stop at (5, 2) and the light above.
        var cupboard = Level.Collide(Level.Place("Cupboard", 5, 3), 0.3f, false);
        level.Walk(1, 0, 1.25f);
        level.Walk(0, 1, 0.5f);
        level.Walk(0, 0, 1);
        Assert.Equal("Level", ActiveScene);
        cupboard.SetActive(false);
        level.Walk(0, 0, 1);
        Assert.Equal("GameOver", ActiveScene);

        level = Load();
        Level.Set(level.ceilingLight, "canBlink", true);
        Level.Set(level.ceilingLight, "blinkDuration", 3f);
        // With blinkDuration 3, the player is not spotted in the 1.75 s taken to stand under the
        // light, but is spotted within the 2 s after.
        level.Walk(1, 0, 1.25f);
        level.Walk(0, 1, 0.5f);
        Assert.Equal("Level", ActiveScene);
        level.Walk(0, 0, 2);
        Assert.Equal("GameOver", ActiveScene);
    }

    [Fact]
    public void TeacherPatrolsAndCatchesThePlayerOnTouch()
    {
        var level = Load();
        int FramesUntil(Vector3 point)
        {
            int frames = 0;
            for (; level.teacher.transform.position != point && frames < 500; frames++) { level.Walk(0, 0, 0.02f); }
            return frames;
        }
        // Each leg is 2 units at speed 1, which is 100 frames; 99 to 101 allows for float
        // rounding. The exact != works because MoveTowards returns the target itself on arrival.
        Assert.InRange(FramesUntil(new Vector3(6, 4, 0)), 99, 101);
        Assert.InRange(FramesUntil(new Vector3(4, 4, 0)), 99, 101);

        // With the light off, only touch can end the level: up to (0, 4), then right across the
        // patrol path.
        level.ceilingLight.enabled = false;
        level.Walk(0, 1, 1);
        level.Walk(1, 0, 2);
        Assert.Equal("GameOver", ActiveScene);
    }

    [Fact]
    public void PlayerReachingMomEndsTheLevel()
    {
        // Three seconds at speed 4 reach x = 12, past Mom at x = 10.
        Load().Walk(1, 0, 3);
        Assert.Equal("Mom", ActiveScene);
    }
}

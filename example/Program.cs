// The start: does the engine's and the scenes' part for the scripts in src/. It presses the menu's
// start button, builds the level, feeds the steps given as arguments as input, runs the frames and
// presses the button of the screen that the level ends on.
using System;
using System.Globalization;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// The level scene: its objects, their inspector fields and their inspector events.
/// </summary>
public class Level
{
    public PlayerController player;
    public Item item;
    public Student student;
    public TextMeshProUGUI dialogue;
    public Teacher teacher;
    public OurLight ceilingLight;

    public static Level Build()
    {
        var level = new Level();
        var player = Collide(Place("Player", 0, 0), 0.4f, false);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        level.player = player.AddComponent<PlayerController>();
        Set(level.player, "moveSpeed", 4f);

        var item = Collide(Place("Chalk", 3, 0), 0.5f, true);
        item.AddComponent<Light2D>();
        level.item = item.AddComponent<Item>();
        Set(level.item, "itemName", "Chalk");
        var pickedUp = Field<UnityEvent<Item>>(level.item, "onItemPickedUp");
        // Listeners run in the order added: the player's OnItemPickup before the item's own
        // handler.
        pickedUp.AddListener(level.player.OnItemPickup);
        pickedUp.AddListener(level.item.PickedUpHandler);

        var student = Collide(Place("Student", 6, 0), 1, true);
        student.AddComponent<AudioSource>();
        var permanentLight = Place("Student's light", 6, 0);
        permanentLight.AddComponent<Light2D>();
        var canvas = Place("Dialogue box", 6, 1);
        canvas.transform.parent = student.transform;
        canvas.AddComponent<Canvas>();
        level.dialogue = canvas.AddComponent<TextMeshProUGUI>();
        // The dialogue box starts hidden.
        canvas.SetActive(false);
        level.student = student.AddComponent<Student>();
        Set(level.student, "permanentLight", permanentLight);
        Set(level.student, "desiredItemComponent", level.item);
        Set(level.student, "dialogueBoxComponent", level.dialogue);
        Set(level.student, "questText", "I lost my chalk on the way in. Could you bring it to me?");
        Set(level.student, "thanksText", "My chalk! Thank you, Mom is waiting for you at the end of the hall.");
        Field<UnityEvent<Item, Student>>(level.student, "onItemTransferRequested").AddListener(level.player.ItemTransferRequestedHandler);
        Field<UnityEvent<Item, Student>>(level.player, "onItemTransferRequestAccepted").AddListener(level.student.ItemTransferRequestAccepted);
        Field<UnityEvent<Item, Student>>(level.player, "onItemTransferRequestDenied").AddListener(level.student.ItemTransferRequestDenied);

        // The teacher gets a solid 0.4 collider and a 0.5 trigger on the same object.
        var teacher = Collide(Collide(Place("Teacher", 4, 4), 0.4f, false), 0.5f, true);
        teacher.tag = "teacher";
        level.teacher = teacher.AddComponent<Teacher>();
        // The teacher patrols the 2 units from (4, 4) to (6, 4); at speed 1 one leg takes 2 s,
        // which is 100 frames of 0.02 s.
        Set(level.teacher, "pointA", Place("Point A", 4, 4).transform);
        Set(level.teacher, "pointB", Place("Point B", 6, 4).transform);
        Set(level.teacher, "speed", 1f);

        var ceilingLight = Collide(Place("Ceiling light", 5, 5), 0.5f, true);
        // An outer radius of 3.5 reaches the whole patrol path; its farthest points, (4, 4) and
        // (6, 4), are about 1.41 from (5, 5).
        ceilingLight.AddComponent<Light2D>().pointLightOuterRadius = 3.5f;
        level.ceilingLight = ceilingLight.AddComponent<OurLight>();
        // The spotter passed by the event is not used.
        level.ceilingLight.OnPlayerSpottedByTeacher.AddListener(spotter => level.ceilingLight.PlayerSpottedByTeacherHandler());

        Collide(Place("Mom", 10, 0), 0.5f, true).AddComponent<Mom>();
        // Made after every Light2D of the level; the engine test expects the manager's list to
        // hold the lights that exist when it is added.
        new GameObject("Light manager").AddComponent<LightManager>();
        return level;
    }

    public static GameObject Place(string name, float x, float y)
    {
        var placed = new GameObject(name);
        placed.transform.position = new Vector3(x, y, 0);
        return placed;
    }

    public static GameObject Collide(GameObject target, float radius, bool isTrigger)
    {
        var collider = target.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return target;
    }

    /// <summary>
    /// Reads or writes a serialized field, private ones included, as the scene file does.
    /// </summary>
    public static T Field<T>(object target, string name) => (T)Serialized(target, name).GetValue(target);

    public static void Set(object target, string name, object value) => Serialized(target, name).SetValue(target, value);

    /// <summary>
    /// GetField does not find private fields of base classes; a missing name gives null, and the
    /// caller's GetValue or SetValue then throws NullReferenceException.
    /// </summary>
    static FieldInfo Serialized(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

    public void Sprint(bool performed = true) => player.OnSprintInput(new InputAction.CallbackContext(null, performed));

    /// <summary>
    /// Holds the move input for the given time of frames, while the level is the active scene.
    /// </summary>
    public void Walk(float x, float y, float seconds, Action eachFrame = null)
    {
        // The move input stays held after Walk returns, until the next call changes it.
        player.OnMoveInput(new InputAction.CallbackContext(new Vector2(x, y), true));
        // Math.Round gives a whole frame count despite float error: 0.5 s is 25 frames, 0.3 s is
        // 15. The loop ends early once another scene, such as GameOver, becomes active.
        for (int i = 0; i < Math.Round(seconds / Time.fixedDeltaTime) && SceneManager.GetActiveScene().name == "Level"; i++)
        {
            Engine.Frame();
            eachFrame?.Invoke();
        }
    }
}

public static class Program
{
    static Level level;
    static string scene, dialogue;

    public static void Main(string[] args)
    {
        // MainMenu is loaded first so that the first Report prints it as the starting scene.
        SceneManager.LoadScene("MainMenu");
        Report();
        new GameObject("Start button").AddComponent<MainMenu>().StartGame("Level");
        // Built after StartGame, so the objects are made while Level is the active scene.
        level = Level.Build();
        Report();
        // Without arguments, one step walks right for 3 s: 150 frames at 0.08 units each reach x =
        // 12, past the chalk, the student and Mom at x = 10.
        foreach (var step in args.Length > 0 ? args : new[] { "1,0,3" })
        {
            // scene changes only in Report, which Walk calls every frame; once the level ends, the
            // remaining steps are skipped.
            if (scene != "Level") { break; }
            if (step == "sprint") { level.Sprint(); continue; }
            // A step is "x,y,seconds"; the invariant culture keeps the decimal point a dot in
            // every locale. Fewer than three numbers throw IndexOutOfRangeException, and other
            // text throws FormatException.
            var move = Array.ConvertAll(step.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
            level.Walk(move[0], move[1], move[2], Report);
        }
        if (scene == "GameOver")
        {
            new GameObject("Retry button").AddComponent<GameOver>().GameOverLoad("MainMenu");
        }
        else if (scene == "Mom")
        {
            new GameObject("Ending button").AddComponent<Ending>().GameEndLoad("End");
            // Reports the ending scene before the menu button leaves it.
            Report();
            new GameObject("Menu button").AddComponent<Ending>().MainMenuLoad("MainMenu");
        }
        Report();
    }

    /// <summary>
    /// Prints the dialogue text and the active scene when they change.
    /// </summary>
    static void Report()
    {
        // level is null before Build; the assignment inside the string stores the text just
        // printed.
        if (level != null && level.dialogue.text != dialogue) { Console.WriteLine($"Dialogue: {dialogue = level.dialogue.text}"); }
        var active = SceneManager.GetActiveScene().name;
        if (active != scene) { Console.WriteLine($"Scene: {scene = active}"); }
    }
}

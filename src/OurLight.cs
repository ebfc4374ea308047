/*
 * A 2D light whose trigger circle tracks who stands inside it and, while the light is on, checks
 * whether a teacher inside has a clear line to the player. Trigger enter and exit keep the inLight
 * list of Player- and teacher-tagged colliders, and tint the light red while any teacher remains.
 * Update resizes the collider to the light, runs the sight check on each frame the light is on,
 * and, when canBlink is set, toggles the light every blinkDuration seconds. A sighting raises
 * OnPlayerSpottedByTeacher, and PlayerSpottedByTeacherHandler loads the GameOver scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Light2D))]
[RequireComponent(typeof(CircleCollider2D))]
public class OurLight : MonoBehaviour
{
    [System.Serializable]
    public class PlayerSpottedByTeacherEvent : UnityEvent<Teacher>
    {

    }
    [SerializeField]
    List<Collider2D> inLight = new List<Collider2D>();
    public PlayerSpottedByTeacherEvent OnPlayerSpottedByTeacher = new PlayerSpottedByTeacherEvent();

    [SerializeField]
    private Color dangerColor = Color.red;

    private Light2D _light;
    private CircleCollider2D _collider;
    private Color defaultColor;

    [SerializeField]
    private float blinkDuration = 1f;
    private bool isBlinkOn = true;

    [SerializeField]
    private bool canBlink;

    Vector2 V2Position { get { return new Vector2(this.transform.position.x, this.transform.position.y); } }

    private float blinkCountdown;
    private float defaultIntensity;

    private void Awake()
    {
        // GetComponentInParent checks this object first, so it finds the Light2D and
        // CircleCollider2D that RequireComponent guarantees here.
        _light = this.GetComponentInParent<Light2D>();
        _collider = this.GetComponentInParent<CircleCollider2D>();
        // Colour and intensity are captured once, so tinting and blinking can restore them later.
        defaultColor = _light.color;
        defaultIntensity = _light.intensity;
    }

    private void Update()
    {
        // The trigger stays at 85% of the light's outer radius on every frame. For example, an
        // outer radius of 4 gives a trigger radius of 3.4, so detection stays inside the lit area.
        _collider.radius = _light.pointLightOuterRadius * .85f;

        if (isBlinkOn)
        {
            _light.intensity = defaultIntensity;
            Teacher teacher = null;
            // Do a raycast from this light to each teacher in the list.
            if (CanAnyTeacherSeePlayer(out teacher)) 
            {
                OnPlayerSpottedByTeacher?.Invoke(teacher); 
            }
            
        }
        else
        {
            // While off, intensity is multiplied by 0.1 on every frame, so it decays toward zero
            // (1, 0.1, 0.01, ...) until the on phase resets it to defaultIntensity.
            _light.intensity *= 0.1f;
        }

        // The countdown starts at 0, so with canBlink set the first toggle (to off) happens on the
        // very first frame. It keeps running when canBlink is false but never toggles.
        blinkCountdown -= Time.deltaTime;

        if (blinkCountdown <= 0 && canBlink)
        {
            isBlinkOn = !isBlinkOn;
            blinkCountdown = blinkDuration;
        }

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only Player and teacher tags are tracked; any other collider is ignored.
        switch (collision.tag)
        {
            case "Player":
                inLight.Add(collision);
                return;
            case "teacher":
                inLight.Add(collision);
                // Turn light red on light when teacher entered
                _light.color = dangerColor;
                return;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        switch (collision.tag)
        {
            case "Player":
            case "teacher":
                inLight.Remove(collision);
                // Turn light back to normal if no teachers remain
                _light.color = defaultColor;
                

                // Rescanning the remaining entries keeps the light red while at least one teacher
                // is still inside, even after another teacher leaves.
                foreach (var c in inLight) 
                {
                    if (c.tag == "teacher") { _light.color = dangerColor; }
                }
                
                return;
        }
    }


    /// <summary>
    /// Is the player visible to any teachers in this light?
    /// </summary>
    /// <returns>True when any teacher can see the player.</returns>
    private bool CanAnyTeacherSeePlayer(out Teacher teacher)
    {
        // Player entries are skipped, so given the trigger filtering every other entry is a
        // teacher collider. The first teacher that can see the player is returned.
        for(int i = 0; i < inLight.Count; i++)
        {
            Collider2D c = inLight[i];
            if(c.tag == "Player")
            {
                continue;
            }
            if (CanTeacherSeePlayer(c, out teacher)) { return true; }
        }
        teacher = null;
        return false;
    }

    /// <summary>
    /// Returns whether or not a gameobject with this collider2d can see the player
    /// </summary>
    private bool CanTeacherSeePlayer(Collider2D collider, out Teacher teacher)
    {
        Vector2 teacherPosition = new Vector2(collider.transform.position.x, collider.transform.position.y);

        // The player is looked up by tag on every call, and its CircleCollider2D must be the same
        // collider stored in inLight for the check to go ahead.
        CircleCollider2D player = GameObject.FindGameObjectWithTag("Player").GetComponent<CircleCollider2D>();

        Vector2 playerPosition = new Vector2(player.transform.position.x, player.transform.position.y);

        // There must be at least one collider in the light besides the player.
        if (inLight.Count > 1 && inLight.Contains(player))
        {

            // Both rays start at the light's centre with no distance limit, and each must hit its
            // intended object first. Anything lying between the light and the teacher or player
            // therefore blocks the sighting.
            RaycastHit2D teacherHit = Physics2D.Raycast(V2Position, (teacherPosition - V2Position).normalized);
            RaycastHit2D playerHit = Physics2D.Raycast(V2Position, (playerPosition - V2Position).normalized);

            // Comparing against collider makes sure the ray reached the specific teacher being
            // tested, and not another teacher standing in front.
            if (teacherHit.collider.tag == "teacher" && collider == teacherHit.collider && playerHit.collider.tag == "Player")
            {
                // The teacher's collider is switched off for the third ray so that a ray starting
                // at the teacher's centre does not hit the teacher itself. It is switched back on
                // straight after.
                teacherHit.collider.enabled = false;
                RaycastHit2D playerHit2 = Physics2D.Raycast(teacherHit.collider.transform.position, (playerPosition - teacherPosition).normalized);

                teacherHit.collider.enabled = true;

                // A first hit tagged Player means nothing stands between the teacher and the
                // player.
                if (playerHit2.collider.tag == "Player")
                {
                    teacher = teacherHit.collider.GetComponent<Teacher>(); return true;
                }
            }
        }
        teacher = null;
        return false;
    }

    /// <summary>
    /// When the player is spotted by a teacher. This currently sends the player to the game over scene.
    /// </summary>
    public void PlayerSpottedByTeacherHandler() 
    {
        SceneManager.LoadScene("GameOver");
    }
}

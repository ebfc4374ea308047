/*
 * A teacher that patrols back and forth between pointA and pointB when both are set, and loads the
 * GameOver scene when a collider tagged Player enters its trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Teacher : MonoBehaviour
{
    [SerializeField]
    private Transform pointA;
    [SerializeField]
    private Transform pointB;
    [SerializeField]
    private float speed;
    private Vector3 currentTarget;

    /// <summary>
    /// When the player is spotted in this teachers light.
    /// </summary>
    public void PlayerSpottedHandler() 
    {

    }
    
    private void Update()
    {
        // If this teacher is patrolling
        if (pointA && pointB) 
        {
            Movement();
        }
        
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player")
        {

            SceneManager.LoadScene("GameOver");

        }
    }


    public virtual void Movement() 
    {
        // The target switches only on exact arrival at an endpoint, which works because
        // MoveTowards never overshoots. A teacher that starts away from both points first heads
        // toward the zero vector, which is currentTarget's initial value.
        if (transform.position == pointA.position)
        {
            currentTarget = pointB.position;
        }
        else if (transform.position == pointB.position)
        {
            currentTarget = pointA.position;
        }

        transform.position = Vector3.MoveTowards(transform.position, currentTarget, speed * Time.deltaTime);
    }
}

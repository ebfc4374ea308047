/*
 * Loads the scene named Mom when a collider tagged Player enters this object's 2D trigger.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Mom : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player") 
        {

            SceneManager.LoadScene("Mom");

        }
    }
}

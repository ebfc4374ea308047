/*
 * Loads the scene whose name the caller passes in, replacing the current scene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class GameOver : MonoBehaviour
{
    public void GameOverLoad(string levelname)
    {

        SceneManager.LoadScene(levelname);

    }




}

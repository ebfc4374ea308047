/*
 * Both public methods load the scene whose name the caller passes in, and they behave identically.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Ending : MonoBehaviour
{
    public void MainMenuLoad(string levelname) 
    {
        
    SceneManager.LoadScene(levelname);
        
    }

    public void GameEndLoad(string levelname)
    {

        SceneManager.LoadScene(levelname);

    }




}

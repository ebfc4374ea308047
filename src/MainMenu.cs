/*
 * StartGame loads the scene whose name the caller passes in.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public void StartGame(string levelname) 
    {
        
    SceneManager.LoadScene(levelname);
        
    }




}

/*
 * Menu handlers: PlayGame loads the scene at build index 1, and Quit exits the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Loader : MonoBehaviour
{
    public void  PlayGame()
    {
        SceneManager.LoadScene(1);
    }

    public void Quit()
    {
        Application.Quit();
    }
}

/*
 * Checks key releases each frame: Escape loads the scene at build index 0 and Return loads build
 * index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Quitter : MonoBehaviour
{
    
    // Update is called once per frame
    public void Update()
    {
        {
            if (Input.GetKeyUp("escape"))
            {
                Debug.Log("Escape key was pressed");
                SceneManager.LoadScene(0);
            }
            if (Input.GetKeyUp("return"))
            {
                SceneManager.LoadScene(1);
            }
        }
    }
}

/*
 * Thin wrappers that load a scene by name or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EscenaManager : MonoBehaviour
{
    public void LoadScene (string sceneName){
        SceneManager.LoadScene(sceneName);
    }

    public void exitApp()
    {
        Application.Quit();
    }
}

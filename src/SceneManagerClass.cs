/*
 * Returns to the main menu by loading its scene by name; the method is static, so callers need no
 * instance of this component.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManagerClass : MonoBehaviour
{
    public const string sceneNameMainMenu = "s0MainMenu";
    public static void mainMenuF()
    {
        // Loading by name only works if this scene is included in the build settings.
        SceneManager.LoadScene(sceneNameMainMenu);
    }
}

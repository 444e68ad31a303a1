using UnityEngine;

using UnityEngine.SceneManagement;


public class testmenu : MonoBehaviour
{

  public  GameObject playbtn;
    // Use this for initialization
    void Start ()
    {

    }
	
	// Update is called once per frame
	void Update () {

    }



    public void play()
    {
        // The scene name must match a scene in the build settings.
        SceneManager.LoadScene("Main Menu");
    }
}

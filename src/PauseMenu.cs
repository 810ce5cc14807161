/*
 * Pause stops game time by setting timeScale to zero and hides the tutorial panel while it is
 * still active; Unpause reverses both. Restart, DiceChoice and Menu set timeScale back to 1 before
 * loading a scene, so the new scene does not start frozen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
     [SerializeField]
     GameObject pauseMenu;
     [SerializeField]
     GameObject pauseButton;
     [SerializeField]
     GameObject tutorial;

    public void Restart()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Pause()
    {
        pauseMenu.SetActive(true);
        if(tutorial.GetComponent<Tutorial>().IsInTutorial)
        {
            tutorial.SetActive(false);
        }
        pauseButton.SetActive(false);
        Time.timeScale = 0;
    }

    public void Unpause()
    {
        pauseMenu.SetActive(false);
        pauseButton.SetActive(true);
        if(tutorial.GetComponent<Tutorial>().IsInTutorial)
        {
            tutorial.SetActive(true);
        }
        Time.timeScale = 1;
    }

    public void DiceChoice()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("ChoiceMenu");
    }

    public void Menu()
    {
        Time.timeScale = 1;
        // Clears the current level before returning to the main menu.
        Data.CurrentLevel = 0;
        SceneManager.LoadScene("MainMenu");
    }

   public void NextLevel()
   {
        // On the last level the main menu follows instead of the lore scene. OnLevelEnd runs in
        // both branches before the scene loads.
        if(Data.CurrentLevel == Data.MaxLevel)
        {
            Data.OnLevelEnd();
            SceneManager.LoadScene("MainMenu");
        }
        else 
        {
            Data.OnLevelEnd();
            SceneManager.LoadScene("LoreTransition");
        }
    }
}

/*
 * Runs the main menu. Play resets Data and continues at the highest unlocked level. Levels hides
 * the main panel and builds a grid of numbered buttons, one per level up to Data.MaxLevel, and
 * Back destroys those buttons again. Clicking an unlocked button reads its label back as the level
 * number, so the label text must stay a plain integer. Both Play and a level button go through the
 * lore scene before the level itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class MainMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject mainMenu;

    [SerializeField]
    private GameObject levelMenu;

    [SerializeField]
    private Button levelButton;

    [SerializeField]
    private Button lockedlevelButton;

    [SerializeField]
    private Canvas canvas;

    /// <summary>
    /// Keeps every button Levels creates so Back can destroy each one.
    /// </summary>
    Stack<Button> buttonLevels = new Stack<Button>();

    public void Play()
    {
        Data.Init();
        Data.CurrentLevel = Data.UnlockedLevel;
        SceneManager.LoadScene("LoreTransition");
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void SelectLevel(Button button)
    {
        Data.Init();
        // The label was set to the level number i in Levels.
        Data.CurrentLevel = int.Parse(button.GetComponentInChildren<TMP_Text>().text);
        SceneManager.LoadScene("LoreTransition");
    }
    
    private Button ButtonForLevel(int i)
    {
        if(i>Data.UnlockedLevel)
            return lockedlevelButton;
        return levelButton;
    }

    public void Levels()
    {
        // Centres the grid vertically. For MaxLevel 8 there are two rows, so the y offset is
        // 50*2-50 = 50.
        Vector3 gridOffset=new Vector3(-120, 50*Mathf.Ceil(Data.MaxLevel/4.0f)-50, 0);
        mainMenu.SetActive(false);
        levelMenu.SetActive(true);
        for (int i = 1; i <= Data.MaxLevel; i++)
        {
            Button newButton = Instantiate(ButtonForLevel(i), levelMenu.transform);
            // Four columns 80 apart and rows 100 apart. Level 6 lands at column 1, row 1, which is
            // (80, -100), before the offset and canvas scaling.
            newButton.transform.position = ((new Vector3(80*((i-1)%4), -100*((i-1)/4), 0))+gridOffset)*canvas.scaleFactor+levelMenu.transform.position;
            newButton.GetComponentInChildren<TMP_Text>().text = i.ToString();
            // Locked buttons get no listener, so clicking them does nothing.
            if(i<=Data.UnlockedLevel)
                newButton.onClick.AddListener(() => SelectLevel(newButton));
            
            buttonLevels.Push(newButton);
        }
    }

    public void Back()
    {
        mainMenu.SetActive(true);
        levelMenu.SetActive(false);
        while(buttonLevels.Count>0)
        {
            Destroy(buttonLevels.Pop().gameObject);
        }
    }
}

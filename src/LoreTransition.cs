/*
 * Shows the current level's lore text on start; Next then loads the level's own scene for level
 * one, or the choice menu for any later level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class LoreTransition : MonoBehaviour
{
    [SerializeField]
    TMP_Text  Lore;

    // Start is called before the first frame update
    void Start()
    {
        // CurrentLevel counts from one, so level 1 reads Levels[0].
        Lore.text = Data.Levels[Data.CurrentLevel-1].Lore;
    }

    public void Next()
    {
        if(Data.CurrentLevel==1)
        {
            SceneManager.LoadScene($"Level{Data.CurrentLevel}");
        }
        else
        {
            SceneManager.LoadScene("ChoiceMenu");
        }
    }
}

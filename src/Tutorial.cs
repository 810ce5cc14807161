/*
 * Shows the current level's tutorial strings one at a time, advancing on each Next call. When the
 * list runs out, the panel hides and IsInTutorial clears; an empty list hides it at Start.
 * PauseMenu reads IsInTutorial to decide whether to restore the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Tutorial : MonoBehaviour
{
    [SerializeField]
    TMP_Text text;

    [SerializeField]
    GameObject tutorial;

    private int index;
    public bool IsInTutorial;

    // Start is called before the first frame update
    void Start()
    {
        IsInTutorial = true;
        index = 0;
        // This is the same end check Next uses. With zero entries, no text is ever shown.
        if(Data.Levels[Data.CurrentLevel-1].Tutorial.Count <= index)
        {
            tutorial.SetActive(false);
            IsInTutorial= false;
            return;
        }
        text.text = Data.Levels[Data.CurrentLevel-1].Tutorial[index];
        
    }

    public void Next()
    {
        index ++;
        if(Data.Levels[Data.CurrentLevel-1].Tutorial.Count <= index)
        {
            tutorial.SetActive(false);
            IsInTutorial= false;
            return;
        }
        text.text = Data.Levels[Data.CurrentLevel-1].Tutorial[index];
    }
   
}

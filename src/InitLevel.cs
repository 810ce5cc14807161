/*
 * Spawns the die prefab matching Data.CurrentDice at the current level's start point. Any size
 * other than 10 falls back to the six-sided prefab, and level n reads Levels[n - 1].
 */
using UnityEngine;

public class InitLevel : MonoBehaviour
{
    [SerializeField]
    private GameObject D6BasePrefab;

    [SerializeField]
    private GameObject D10BasePrefab;

    private void Start()
    {
        GameObject dice;
        switch(Data.CurrentDice)
        {
            case 6:
                dice = Instantiate(D6BasePrefab);
                break;
            case 10:
                dice = Instantiate(D10BasePrefab);
                break;
            default:
                dice = Instantiate(D6BasePrefab);
                break;
        }
        dice.transform.position = Data.Levels[Data.CurrentLevel - 1].Start;
    }
}

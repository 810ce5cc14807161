/*
 * Per-level settings with get-only properties, read through Data.Levels. Each holds lore text,
 * tutorial lines, start and goal positions, the throws allowed and the radius around the goal that
 * counts as reaching it.
 */
using System.Collections.Generic;
using UnityEngine;

public struct LevelData
{
    public string Lore { get; }
    public List<string> Tutorial { get; }
    public int NumberOfRolls { get; }
    public Vector3 Start { get; }
    public Vector3 End { get; }
    public float EndRadius { get; }

    public LevelData(string lore, List<string> tuto, Vector3 start, Vector3 end, int nbOfRolls, float radius)
    {
		Lore = lore;
		Tutorial = tuto;
		Start = start;
		End = end;
        NumberOfRolls= nbOfRolls;
        EndRadius= radius;
    }
}

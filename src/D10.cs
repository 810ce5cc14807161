/*
 * Gives a ten-sided die's local direction for each side 1–10. Die.GetValue compares these
 * directions against where its downward probe hits the die, and the zero result ends that scan.
 */
using UnityEngine;

public class D10 : Die
{
	protected override Vector3 HitVector(int side) =>
		side switch
        {
            1 => new Vector3(0.4f, -0.7f, 0.7f),
            2 => new Vector3(0.4f, 0.7f, -0.7f),
            3 => new Vector3(-0.7f, 0.2f, 0.7f),
            4 => new Vector3(0.0f, -0.7f, -0.7f),
            5 => new Vector3(0.0f, 0.7f, 0.7f),
            6 => new Vector3(0.7f, -0.2f, -0.7f),
            7 => new Vector3(-0.4f, -0.7f, 0.7f),
            8 => new Vector3(-0.4f, 0.7f, -0.7f),
            9 => new Vector3(0.7f, 0.2f, 0.7f),
            10 => new Vector3(-0.7f, -0.2f, -0.7f),
            _ => Vector3.zero
        };
}

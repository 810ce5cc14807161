/*
 * Maps cube sides 1–6 to local axis directions for Die.GetValue; zero ends its scan.
 */
using UnityEngine;

public class D6 : Die
{
	protected override Vector3 HitVector(int side) =>
		side switch
		{
			1 => Vector3.forward,
			2 => Vector3.down,
			3 => Vector3.left,
			4 => Vector3.right,
			5 => Vector3.up,
			6 => Vector3.back,
			_ => Vector3.zero
		};
}

using UnityEngine;

public class D6 : Die
{
	/// <summary>
	/// Unit axis for each side; a zero vector for any other number ends the scan in GetValue.
	/// </summary>
	protected override Vector3 HitVector(int side) =>
		side switch
		{
			1 => new Vector3(0.0f, 0.0f, 1.0f),
			2 => new Vector3(0.0f, -1.0f, 0.0f),
			3 => new Vector3(-1.0f, 0.0f, 0.0f),
			4 => new Vector3(1.0f, 0.0f, 0.0f),
			5 => new Vector3(0.0f, 1.0f, 0.0f),
			6 => new Vector3(0.0f, 0.0f, -1.0f),
			_ => Vector3.zero
		};
}

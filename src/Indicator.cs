/*
 * Shows the current face type's name and the throws left in two text labels. Start fills them
 * once, and Die calls UpdateIndicators after each change.
 */
using TMPro;
using UnityEngine;

public class Indicator : MonoBehaviour
{

	[SerializeField]
	private TMP_Text rollsLeft;

	[SerializeField]
	private TMP_Text face;

	private void Start()
	{
		UpdateIndicators();
	}

	public void UpdateIndicators()
    {
		face.text = string.Format("Current face: {0}", System.Enum.GetNames(typeof(Face))[(ushort)Data.CurrentFace]);
		rollsLeft.text = string.Format("Number of rolls left: {0}", Data.NumberOfRollsLeft);
	}
}

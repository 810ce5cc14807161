/*
 * Runs the dice-customization menu. Arrow buttons cycle the die size, the face slot being edited
 * and the face type that slot holds. Each choice is written straight into the static Data store,
 * and the labels are refreshed. choosingFace is a 1-based slot number, so every array access
 * subtracts one. Next loads the scene named after Data.CurrentLevel, for example "Level3" for
 * level 3.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChoiceMenu : MonoBehaviour
{
	[SerializeField]
	private TMP_Text NumberOfFaces;
	[SerializeField]
	private TMP_Text FaceNumChoice;
	[SerializeField]
	private TMP_Text FaceTypeChoice;
	[SerializeField]
	private TMP_Text Description;

	/// <summary>
	/// The 1-based slot being edited. It is reset to 1 whenever the die size changes.
	/// </summary>
	private int choosingFace = 1;

	public void Start()
	{
		NumberOfFaces.text = Data.CurrentDice.ToString();
		FaceNumChoice.text = "1";
		// A face value indexes both the enum's name array and FaceDescription, so both must follow
		// the enum's order.
		FaceTypeChoice.text = System.Enum.GetNames(typeof(Face))[(ushort)Data.Faces[0]];
		Description.text = Data.FaceDescription[(ushort)Data.Faces[0]];
	}

	public void Next()
	{
		SceneManager.LoadScene(string.Format("Level{0}", Data.CurrentLevel));
	}

	public void RightDiceScroll()
	{
		// Steps between sizes 6 and 10. From 6 it becomes 10, and anything above MaxDiceUnlocked
		// wraps back to 6, so with only 6 unlocked it stays 6.
		Data.CurrentDice += 4;
		if (Data.CurrentDice > Data.MaxDiceUnlocked)
			Data.CurrentDice = 6;
		NumberOfFaces.text = Data.CurrentDice.ToString();
		choosingFace = 1;
		FaceNumChoice.text = "1";
		FaceTypeChoice.text = System.Enum.GetNames(typeof(Face))[(ushort)Data.Faces[0]];
		Description.text = Data.FaceDescription[(ushort)Data.Faces[0]];
	}

	public void LeftDiceScroll()
	{
		// From 10 it becomes 6, and anything below 6 wraps to the largest unlocked size.
		Data.CurrentDice -= 4;
		if (Data.CurrentDice < 6)
			Data.CurrentDice = Data.MaxDiceUnlocked;
		NumberOfFaces.text = Data.CurrentDice.ToString();
		choosingFace = 1;
		FaceNumChoice.text = "1";
		FaceTypeChoice.text = System.Enum.GetNames(typeof(Face))[(ushort)Data.Faces[0]];
		Description.text = Data.FaceDescription[(ushort)Data.Faces[0]];
	}

	public void LeftNumScroll() 
	{
		choosingFace--;
		// Slot 1 wraps to the last slot of the current die, for example slot 6 on a six-sided die.
		if (choosingFace <= 0)
			choosingFace = Data.CurrentDice;
		FaceTypeChoice.text = System.Enum.GetNames(typeof(Face))[(ushort)Data.Faces[choosingFace - 1]];
		FaceNumChoice.text = string.Format("Face {0}", choosingFace);
		Description.text = Data.FaceDescription[(ushort)Data.Faces[choosingFace - 1]];
	}

	public void RightNumScroll()
	{
		choosingFace++;
		if (choosingFace > Data.CurrentDice)
			choosingFace = 1;
		FaceTypeChoice.text = System.Enum.GetNames(typeof(Face))[(ushort)Data.Faces[choosingFace - 1]];
		FaceNumChoice.text = string.Format("Face {0}", choosingFace);
		Description.text = Data.FaceDescription[(ushort)Data.Faces[choosingFace - 1]];
	}

	public void LeftTypeScroll()
	{
		int numType = (ushort)Data.Faces[choosingFace - 1];
		// Steps backward through the enum's numeric values, wrapping from 0 to the last one. Types
		// whose hasFace bit is clear are skipped, so only unlocked types can be picked.
		do
		{
			numType--;
			if (numType < 0)
				numType = System.Enum.GetNames(typeof(Face)).Length - 1;
		} while (!Data.hasFace[numType]);
		Data.Faces[choosingFace - 1] = (Face)numType;
		FaceTypeChoice.text = System.Enum.GetNames(typeof(Face))[numType];
		Description.text = Data.FaceDescription[numType];
	}	
	
	public void RightTypeScroll()
	{
		int numType = (ushort)Data.Faces[choosingFace - 1];
		// The same search going forward, wrapping from the last enum value back to 0.
		do
		{
			numType++;
			if (numType >= System.Enum.GetNames(typeof(Face)).Length)
				numType = 0;
		} while (!Data.hasFace[numType]);
		Data.Faces[choosingFace - 1] = (Face)numType;
		FaceTypeChoice.text = System.Enum.GetNames(typeof(Face))[numType];
		Description.text = Data.FaceDescription[numType];
	}
}

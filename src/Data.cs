/*
 * Holds the game's shared state in static fields that live across scene loads: level definitions,
 * face descriptions, unlocked face types, the die's face layout and the roll state. Init sets the
 * starting unlocks and layout, and ChoiceMenu edits the layout. Die reads and writes the in-game
 * fields, and OnLevelEnd grants rewards and advances the level counter. Levels is 0-based while
 * CurrentLevel counts from 1 in play, so callers read Levels[CurrentLevel - 1].
 */
using System.Collections;

public static class Data
{
	// Menu
	public static int MaxLevel = 9;
	/// <summary>
	/// It is 0 until a level is entered. Scene names and Levels lookups use values from 1 to
	/// MaxLevel.
	/// </summary>
	public static int CurrentLevel = 0;
	public static int UnlockedLevel = 1;
	/// <summary>
	/// Each entry holds lore text, tutorial lines, start and goal positions, the throws allowed and
	/// the radius around the goal that counts as reached. For example, the first level allows 30
	/// throws within a 1.5 unit radius.
	/// </summary>
	public static LevelData[] Levels = { new LevelData("This is the story of a poor dice too honest for its master.\nOne day, refusing to get crooked like its master, the dice got thrown away in the dungeons. At first happy to be free, it soon realized that a dice alone cannot do much. As such, it decided to embrace crookery, resolving itself to get back to its master no matter what the cost...",
		new() { "Right-click and drag your mouse to change your perspective",
				"Left-click and drag your mouse from the dice to the direction you want to throw the dice in!",
				"Try reaching a high and visible spot to get noticed!" },
		new(-15.77f, 123.365f, -34.79f), new(-7.36f, 124.883f, -34.79f), 30 , 1.5f),
		new("Climbing up to somewhere visible, showing off a critical result, getting picked up by human and carried higher, and starting again to move always further and further, that was the path the dice had chosen. But maybe changing a few of its faces would help him reach higher..?",
		new() { "To make sure you get noticed, reach the most visible spot while showing a critical face. No human can resist to a critical result!",
				"In the pause menu, go to \"Change the dice\" to change your number of faces and the faces of your dice. You will unlock more dices and faces as the game goes on."},
		new(-15.77f, 123.365f,-34.79f), new(-7.36f, 124.883f, -34.79f), 30, 1.5f),
		new("The dice was facing many hardships. Even with some basic dice loading, getting noticed by humans was getting longer and longer. The dice had no time to play around, it need to go back to its master before being forgetted...",
		new() { "Sometimes, agility and precison is needed" },
		new(-88.52f, 109.2f, -141.5f), new(-83.13f, 109.46f, -142.3f), 5, 0.5f),
		new("Maybe using some engineering to crook the dice further wouldn't be so bad, right? If it is for the sake of joining its master faster, the dice was ready for anything...",
		new() { "Fast faces make the dice faster. Maybe it could come in handy?" },
		new(-15.77f, 123.365f, -34.79f), new(-7.36f, 124.883f, -34.79f), 2, 1.5f),
		new("The dice, getting more and more confident, continued to expose himself to more and more dangers... To keep itself safe, it had to create a safer, more solid face...",
		new() { "Careful, knifes can break the dice if the dice is not metallic!" },
		new(-100.2f, 108.28f, -78.55f), new(-100.0f, 110f, -88.9f), 20, 1.2f),
		new("The dice wasn't getting enough attention. It needed to go always higher, crooking itself always more if needs be. The dice was reaching for the moon...",
		new() {"Make sure to regularly try out the new faces you unlock, and check their effects." },
		new (-15.77f, 123.365f, -34.79f), new (-14.0f, 127.3f, -34.6f), 50, 1.5f),
		new ("Always higher was the dice's new motto. With his new powers, it felt capable of reaching anywhere, capable of getting even kings' attentions...",
		new() {},
		 new(-100.2f, 108.28f, -78.55f), new(-106.8f, 111.85f, -95.6f), 20, 1f),
		new("Becoming a local dice celebrity had advantages as well as disadvantages. Thanks to its celebrity, humans would agree to upgrade the dice, but other jealous dices would sometimes lay traps in front of the dice...",
		new() { "Careful, the barrel is covered in mud! Rolling into mud will cover your face in mud, thus removing its ability" },
		new(-88.52f, 109.2f, -141.5f), new(-83.13f, 109.46f, -142.3f), 20, 0.5f),
		new("The dice had become a superdice. Thanks to some occultist found in its master's house, the dice had learn occult arts and was now able to see invisible objects thanks to his magical face. It was now ready to get to its master...",
		new() { "Be careful, you might suffocate by making objects appear on you" },
		new(-15.77f, 123.365f, -34.79f), new(-14.0f, 127.3f, -34.6f), 50, 1.5f)};

	// Choice Menu
	public static string[] FaceDescription = {
		"Undetermined face",
		"Just a normal face",
		"A superior face for a dice: anyone would want to pick a dice showing critical results",
		"A face making the dice lighter. Perfect for young aviators",
		"A face making the dice heavier. Careful or you'll get pushed",
		"A face making the dice metallic. Pretty solid huh",
		"A face making the dice fast. Go fast and roll more they say",
		"A face with keen eyes. It might see things no one else has never seen",
		"A face allowing the dice to dash. Click on the space bar after the throw to dash once",
		"A pretty precise face. Almost as if it had the opportunity to reroll (by clicking space bar after the roll)",
		"A strong face. Do not try at home",
		"A face covered in mud. Eeew" };
	/// <summary>
	/// One bit per Face value, indexed by the enum's numeric value. A face type can be chosen in
	/// the menu only while its bit is set.
	/// </summary>
	public static BitArray hasFace = new (System.Enum.GetNames(typeof(Face)).Length);
	public static int MaxDiceUnlocked = 6;
	public static  int CurrentDice = 6;
	/// <summary>
	/// Slot n-1 holds the face type of side n. A six-sided die uses the first six slots and a
	/// ten-sided die the first ten.
	/// </summary>
	public static Face[] Faces = new Face[12];
    /// <summary>
    /// CurrentFaceNumber 0 means no side matched and gives Face.Unknown. Otherwise side n reads
    /// Faces[n - 1], so side 3 reads Faces[2].
    /// </summary>
    public static Face CurrentFace => CurrentFaceNumber switch
	{
		0 => Face.Unknown,
		_ => Faces[CurrentFaceNumber - 1],
	};

	// In Game
	public static bool isRolling = false;
	/// <summary>
	/// Die.Start sets this from the level's NumberOfRolls each time a level loads.
	/// </summary>
	public static int NumberOfRollsLeft = 0;
	/// <summary>
	/// The side facing up, as last read by Die.GetValue.
	/// </summary>
	public static int CurrentFaceNumber = 1;

	/// <summary>
	/// Force turns viewport drag length into throw speed. MaxSpeed caps that speed before
	/// StrongMultiplier applies, so a Strong face can reach 25 × 1.5 = 37.5.
	/// </summary>
	public static float Force { get; } = 50f;
	public static float MaxSpeed = 25f;
	public static float StrongMultiplier { get; } = 1.5f;
	public static float DashSpeed { get; } = 40f;

	// Methods
	public static void Init()
    {
		// Only the face types with numeric values 1 and 2 start unlocked, and every slot starts as
		// Critical.
		hasFace.SetAll(false);
		hasFace[1] = true;
		hasFace[2] = true;
		for (int i = 0; i < Faces.Length; ++i)
		{
			Faces[i] = Face.Critical;
		}
	}

	// Update the Data when a level is over
	public static void OnLevelEnd()
	{
		// Rewards depend on the level just finished. After level 1 every slot becomes Normal,
		// later levels unlock face types, and level 7 raises the largest die to 10 sides. Level 9
		// and any other value grant nothing.
		switch(CurrentLevel)
		{
			case 1:
				for (int i = 0; i < Faces.Length; ++i)
					Faces[i] = Face.Normal;
				break;
			case 2:
				hasFace[(int)Face.Heavy] = true;
				break;
			case 3:
				hasFace[(int)Face.Metallic] = true;
				break;
			case 4:
				hasFace[(int)Face.Fast] = true;
				break;
			case 5:
				hasFace[(int)Face.Light] = true;
				hasFace[(int)Face.Explosive] = true;
				hasFace[(int)Face.Strong] = true;
				break;
			case 6:
				hasFace[(int)Face.Precise] = true;
				break;
			case 7:
				MaxDiceUnlocked = 10;
				break;
			case 8:
				hasFace[(int)Face.Sighted] = true;
				break;
		}

    // At the last level the counter stays put, which keeps Levels[CurrentLevel - 1] in range.
    // Otherwise it advances, and UnlockedLevel is only raised here, never lowered.
    if (CurrentLevel == MaxLevel)
			return;
		CurrentLevel++;
		if (CurrentLevel > UnlockedLevel)
			UnlockedLevel = CurrentLevel;
	}
}

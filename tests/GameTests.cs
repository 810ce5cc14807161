/*
 * Plays the game end to end by feeding Session text commands (clicks, drags, landings, touches,
 * keys, frames, orbits, scrolls) and checking the text Session.Screen returns or the static Data
 * and engine state afterwards. The constructor resets the shared statics and starts a new session
 * before each test. Do runs commands in order and stops at the first one Run rejects. Level walks
 * the menus to a level, and Die, Velocity and CameraTransform read the single die and the main
 * camera.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Data is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the game's own classes as the example joins them, through typed host events.
/// </summary>
public class GameTests
{
	private const string Throw = "drag 960 540 1060 540";
	/// <summary>
	/// A landing with all six numbers zero, which reads the side at Data.Faces[4]. Tests change the
	/// last three numbers to pick another upper side and the first three to land at the goal.
	/// </summary>
	private const string Rest = "land 0 0 0 0 0 0";

	/// <summary>
	/// Tests change these statics: pause sets timeScale to 0 and the Explosive dash sets gravity to
	/// -60. They are put back here so no test sees another's leftovers.
	/// </summary>
	public GameTests()
	{
		Data.UnlockedLevel = 1;
		Data.MaxDiceUnlocked = 6;
		Data.CurrentDice = 6;
		Data.isRolling = false;
		Time.timeScale = 1;
		Physics.gravity = new Vector3(0, -9.81f, 0);
		Session.Start();
	}

	/// <summary>
	/// Passing the line as the assert message names the command that Run rejected.
	/// </summary>
	private static string Do(params string[] lines)
	{
		foreach (string line in lines)
			Assert.True(Session.Run(line), line);
		return Session.Screen();
	}

	// From the main menu to the given level, through its lore and, after level 1, the die choice.
	private static string Level(int level)
	{
		// Setting UnlockedLevel makes Play open that level's lore. Level 1 needs one Next, from
		// the lore straight into the level; other levels add a Next on the die choice. For
		// Level(3): Play, lore of Levels[2], ChoiceMenu, Level3.
		Data.UnlockedLevel = level;
		return level == 1 ? Do("click Play", "click Next") : Do("click Play", "click Next", "click Next");
	}

	/// <summary>
	/// Single() throws unless exactly one Die exists, so every use also checks that.
	/// </summary>
	private static GameObject Die => Object.FindObjectsOfType<Die>().Single().gameObject;
	private static Vector3 Velocity => Die.GetComponent<Rigidbody>().velocity;
	private static Transform CameraTransform => Camera.main.transform;

	[Fact]
	public void PlayShowsTheLoreOfTheUnlockedLevel()
	{
		Data.UnlockedLevel = 3;
		string screen = Do("click Play");
		Assert.Contains("scene: LoreTransition", screen);
		Assert.Contains(Data.Levels[2].Lore, screen);
	}

	[Fact]
	public void LevelSelectPicksOnlyUnlockedLevelsAndBackClearsTheGrid()
	{
		Data.UnlockedLevel = 2;
		// Reopening the grid after Back still counts 9 texts, so the grid is not filled twice.
		Assert.Equal(9, Do("click Levels").Split('\n').Count(l => l.StartsWith("text: ")));
		// Level 3 is locked while UnlockedLevel is 2, so the click leaves the menu unchanged.
		Assert.Contains("scene: MainMenu", Do("click 3"));
		Do("click Back");
		Assert.Equal(9, Do("click Levels").Split('\n').Count(l => l.StartsWith("text: ")));
		Assert.Contains("scene: LoreTransition", Do("click 2"));
		Assert.Equal(2, Data.CurrentLevel);
	}

	[Fact]
	public void QuitEndsTheGame()
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		Do("click Quit");
		Assert.True(quit);
	}

	[Fact]
	public void LoreNextGoesToLevelOneOrToTheDieChoice()
	{
		Assert.Contains("scene: Level1", Do("click Play", "click Next"));
		Data.UnlockedLevel = 2;
		Assert.Contains("scene: ChoiceMenu", Do("click Pause", "click Menu", "click Play", "click Next"));
	}

	[Fact]
	public void DieChoiceWrapsSizesAndSidesAndSkipsLockedTypes()
	{
		Data.UnlockedLevel = 2;
		Do("click Play", "click Next");
		Data.MaxDiceUnlocked = 10;
		// With ten sides allowed, Right from 6 goes to 10, Right again wraps to 6, and Left from 6
		// wraps back to 10.
		Do("click RightDice");
		Assert.Equal(10, Data.CurrentDice);
		Do("click RightDice");
		Assert.Equal(6, Data.CurrentDice);
		Do("click LeftDice");
		Assert.Equal(10, Data.CurrentDice);
		Assert.Contains("text: Face 10", Do("click LeftNum"));
		Data.hasFace[(int)Face.Heavy] = true;
		// Heavy is marked as owned first, so the type picker can reach it for side 10, which is
		// index 9.
		Do("click RightType");
		Assert.Equal(Face.Heavy, Data.Faces[9]);
		Assert.Contains("scene: Level2", Do("click Next"));
		Assert.Equal("D10(Clone)", Die.name);
	}

	[Fact]
	public void LevelStartsWithTheDieAtItsStartAndItsThrows()
	{
		string screen = Level(3);
		Assert.Contains($"die: {Data.Levels[2].Start} ", screen);
		Assert.Contains("text: Number of rolls left: 5", screen);
		Assert.Contains("text: Current face: Critical", screen);
	}

	[Fact]
	public void ThrowSpeedFollowsTheDragIsClampedAndStrongAndFastChangeIt()
	{
		Level(1);
		Do(Throw);
		Assert.Equal(100 / 1920f * 50, Velocity.magnitude, 3);
		Assert.True(Velocity.x > 0);
		Do(Rest, "drag 0 540 1920 540");
		// A full-width 1920-pixel drag would give 50, but the speed is capped at 25; Strong then
		// gives 37.5, which is 1.5 times that cap.
		Assert.Equal(25, Velocity.magnitude, 3);
		Data.Faces[4] = Face.Strong;
		Do(Rest, "drag 0 540 1920 540");
		Assert.Equal(37.5f, Velocity.magnitude, 3);
		Assert.Equal(27, Data.NumberOfRollsLeft);
		Data.Faces[4] = Face.Fast;
		Do(Rest, Throw);
		Assert.Equal(27, Data.NumberOfRollsLeft);
	}

	[Fact]
	public void TheFaceAtRestIsReadForD6AndD10()
	{
		Level(1);
		// A 90-degree turn about z reads face 4, while 45 degrees reads no face.
		Do(Throw, "land 0 0 0 0 0 90");
		Assert.Equal(4, Data.CurrentFaceNumber);
		Assert.Contains("text: Current face: Unknown", Do(Throw, "land 0 0 0 0 0 45"));
		Data.CurrentDice = 10;
		// For the D10, a 315-degree turn about x reads face 5.
		Do("click Pause", "click Restart", Throw, "land 0 0 0 315 0 0");
		Assert.Equal(5, Data.CurrentFaceNumber);
	}

	[Fact]
	public void CriticalAtTheEndWinsEvenOnTheLastThrowAndNoThrowsLeftLoses()
	{
		Level(1);
		Data.NumberOfRollsLeft = 1;
		// The die rests away from the goal after its last throw, so the restart screen opens.
		Assert.Contains("shown: RestartScreen", Do(Throw, Rest));
		Do("click Restart");
		Data.Faces[3] = Face.Normal;
		// An empty "shown:" line means no overlay. At the goal with face 4 up, which was made
		// Normal, neither screen appears.
		Assert.Contains("shown: \n", Do(Throw, "land -7.36 124.883 -34.79 0 0 90"));
		Data.NumberOfRollsLeft = 1;
		Assert.Contains("shown: EndScreen", Do(Throw, "land -7.36 124.883 -34.79 0 0 0"));
	}

	[Fact]
	public void KillingBreaksTheDieUnlessItIsMetallic()
	{
		Level(1);
		Data.Faces[4] = Face.Metallic;
		Assert.Contains("shown: \n", Do("touch Killing"));
		Data.Faces[4] = Face.Critical;
		Assert.Contains("shown: KillScreen", Do("touch Killing"));
	}

	[Fact]
	public void RestingInMudMakesTheUpperSideMuddy()
	{
		Level(1);
		Do(Throw, "touch Mud", Rest);
		Assert.Equal(Face.Muddy, Data.Faces[4]);
		Do("leave Mud", Throw, "land 0 0 0 0 0 90");
		Assert.Equal(Face.Critical, Data.Faces[3]);
	}

	// How much one frame changes the die's upward speed.
	private static float Lift()
	{
		float y = Velocity.y;
		Do("frames 1");
		return Velocity.y - y;
	}

	[Fact]
	public void LightLiftsAndHeavyPullsDownWhateverTheThrowDirection()
	{
		Level(1);
		Data.Faces[4] = Face.Light;
		Do("drag 960 540 1060 640");
		Assert.Equal(0.6f, Lift(), 3);
		Data.Faces[4] = Face.Heavy;
		Do(Rest, "drag 960 540 1060 640");
		Assert.Equal(-1.2f, Lift(), 3);
		Do(Rest, "drag 960 540 860 640");
		Assert.Equal(-1.2f, Lift(), 3);
	}

	[Fact]
	public void RestingOnExplosiveGrantsADashOnSpace()
	{
		Level(1);
		Do(Throw, "key space", "frames 1");
		Assert.Equal(100 / 1920f * 50, Velocity.magnitude, 3);
		Data.Faces[4] = Face.Explosive;
		// Once the die has rested on Explosive, space sets the speed to 40 and widens the view to
		// 80. Five frames later the view is back at 60 and gravity is -60.
		Do(Rest, Throw, "key space", "frames 1");
		Assert.Equal(40, Velocity.magnitude, 3);
		Assert.Equal(80, Camera.main.fieldOfView);
		Do("frames 5");
		Assert.Equal(-60, Physics.gravity.y);
		Assert.Equal(60, Camera.main.fieldOfView);
	}

	[Fact]
	public void SpaceAfterAPreciseThrowFlashesBackAndGivesTheThrowBack()
	{
		Level(1);
		Data.Faces[4] = Face.Precise;
		Data.NumberOfRollsLeft = 1;
		// The last throw lands on face 4, so the restart screen shows. Space then returns the die
		// to the start, clears the screen, restores the throw and face 5. A second space changes
		// nothing.
		Assert.Contains("shown: RestartScreen", Do(Throw, "land 0 0 0 0 0 90"));
		string screen = Do("key space");
		Assert.Contains($"die: {Data.Levels[0].Start} ", screen);
		Assert.Contains("shown: \n", screen);
		Assert.Equal(1, Data.NumberOfRollsLeft);
		Assert.Equal(5, Data.CurrentFaceNumber);
		Do("key space");
		Assert.Equal(1, Data.NumberOfRollsLeft);
	}

	[Fact]
	public void SightedShowsInvisibleObjectsOnlyWhileUp()
	{
		Level(1);
		Assert.Null(GameObject.Find("Invisible"));
		Data.Faces[4] = Face.Sighted;
		Do(Throw, Rest);
		Assert.NotNull(GameObject.Find("Invisible"));
		Do(Throw, "land 0 0 0 0 0 90");
		Assert.Null(GameObject.Find("Invisible"));
	}

	[Fact]
	public void TutorialShowsEachTipThenCloses()
	{
		Assert.Contains(Data.Levels[0].Tutorial[0], Level(1));
		Assert.Contains(Data.Levels[0].Tutorial[2], Do("click TutorialNext", "click TutorialNext"));
		Assert.DoesNotContain("TutorialNext", Do("click TutorialNext"));
		Assert.DoesNotContain("TutorialNext", Do("click Pause", "click Unpause"));
		Do("click Pause", "click Menu");
		Assert.DoesNotContain("TutorialNext", Level(7));
	}

	[Fact]
	public void PauseFreezesTimeAndHidesTheTutorialUntilUnpaused()
	{
		Level(1);
		string screen = Do("click Pause");
		Assert.Contains("shown: PauseMenu", screen);
		Assert.DoesNotContain("TutorialNext", screen);
		Assert.Equal(0, Time.timeScale);
		screen = Do("click Unpause");
		Assert.Contains("shown: \n", screen);
		Assert.Contains("TutorialNext", screen);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PauseMenuRestartsChangesTheDieAndGoesToTheMenu()
	{
		Level(1);
		Do(Throw, "click Pause");
		string screen = Do("click Restart");
		Assert.Contains($"die: {Data.Levels[0].Start} ", screen);
		Assert.Contains("text: Number of rolls left: 30", screen);
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("scene: ChoiceMenu", Do("click Pause", "click ChangeDice"));
		Assert.Contains("scene: MainMenu", Do("click Next", "click Pause", "click Menu"));
		Assert.Equal(0, Data.CurrentLevel);
	}

	[Fact]
	public void NextLevelUnlocksItAndTheLastLevelReturnsToTheMenu()
	{
		Level(1);
		Assert.Contains("scene: LoreTransition", Do(Throw, "land -7.36 124.883 -34.79 0 0 0", "click NextLevel"));
		Assert.Equal(2, Data.UnlockedLevel);
		Assert.Equal(Face.Normal, Data.Faces[0]);
		Session.Start();
		Level(9);
		Assert.Contains("scene: MainMenu", Do(Throw, "land -14 127.3 -34.6 0 0 0", "click NextLevel"));
		Assert.Equal(9, Data.CurrentLevel);
	}

	[Fact]
	public void CameraOrbitsWithPitchClampedAndZoomsWithTheWheel()
	{
		Level(1);
		// 192 pixels of horizontal drag turns the yaw by 18 degrees. Pitch starts at 20, and a
		// 540-pixel vertical drag stops at the lower limit of 10.
		Do("orbit 192 0");
		Assert.Equal(18, CameraTransform.eulerAngles.y, 2);
		Assert.Equal(20, CameraTransform.eulerAngles.x, 2);
		Do("orbit 0 540");
		Assert.Equal(10, CameraTransform.eulerAngles.x, 2);
		// Scrolling out puts the camera 5.5 from the die and scrolling in puts it 0.5.
		Do("scroll -100");
		Assert.Equal(5.5f, Vector3.Distance(CameraTransform.position, Die.transform.position), 3);
		Do("scroll 100");
		Assert.Equal(0.5f, Vector3.Distance(CameraTransform.position, Die.transform.position), 3);
		// A default-layer collider (radius 0.5) three units behind the die stops the camera at its surface.
		Do("scroll -100");
		new GameObject("Wall").AddComponent<Collider>().transform.position = Die.transform.position - CameraTransform.forward * 3;
		Do("frames 1");
		Assert.Equal(2.5f, Vector3.Distance(CameraTransform.position, Die.transform.position), 3);
	}

	[Fact]
	public void ScaleUIMatchesTheLargerCornerGapToTheSmaller()
	{
		Level(1);
		var pause = (RectTransform)GameObject.Find("Pause").transform;
		// On an unscaled canvas the pause button's side gaps are 20 and 80, and the indicators'
		// top offsets are -20 and -90.
		Assert.Equal(20, pause.offsetMin.x);
		Assert.Equal(80, pause.offsetMax.x);
		var indicators = (RectTransform)GameObject.Find("Indicators").transform;
		Assert.Equal(-20, indicators.offsetMax.y);
		Assert.Equal(-90, indicators.offsetMin.y);
		// On a canvas scaled by 2, with the pause button's top gap now the larger one.
		SceneManager.sceneLoaded += ScaleCanvas;
		Do("click Pause", "click Restart");
		SceneManager.sceneLoaded -= ScaleCanvas;
		pause = (RectTransform)GameObject.Find("Pause").transform;
		// ScaleCanvas leaves a top gap of 30 beside a side gap of 20. The top is pulled in to 20
		// and the height of 60 kept, giving -20 and -80.
		Assert.Equal(-20, pause.offsetMax.y);
		Assert.Equal(-80, pause.offsetMin.y);
		indicators = (RectTransform)GameObject.Find("Indicators").transform;
		Assert.Equal(-90, indicators.offsetMin.y);
	}

	private static void ScaleCanvas(Scene scene, LoadSceneMode mode)
	{
		GameObject pause = GameObject.Find("Pause");
		pause.transform.parent.GetComponent<Canvas>().scaleFactor = 2;
		var rect = (RectTransform)pause.transform;
		// These offsets are set after the canvas scale, so the game's later adjustment starts from
		// them.
		rect.offsetMin = new Vector2(20, -90);
		rect.offsetMax = new Vector2(80, -30);
	}

	[Fact]
	public void DraggingDrawsThePathThatTheReleaseThrows()
	{
		Level(1);
		Do(Throw);
		LineRenderer path = GameObject.Find("Projection").GetComponent<LineRenderer>();
		Vector3 start = Data.Levels[0].Start, v = Velocity, first = path.GetPosition(0), last = path.GetPosition(49);
		Assert.Equal(50, path.positionCount);
		// The path has 50 steps of 0.02 time units. The first point is one step along the velocity
		// and the last is 50 steps, one whole unit.
		Assert.Equal(start.x + v.x * 0.02f, first.x, 3);
		Assert.Equal(start.x + v.x, last.x, 3);
		// Gravity adds up step by step, so step n has fallen g * 0.02² * (1 + 2 + ... + n). For n
		// = 50 that sum is 50 * 51 / 2 = 1275.
		Assert.Equal(start.y + v.y - 9.81f * 0.02f * 0.02f * 1275, last.y, 3);
	}
}

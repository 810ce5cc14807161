using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part of the game's scenes: builds each scene's objects and sets their serialized
/// fields as the scene would.
/// </summary>
public static class Scenes
{
	public static void Build(Scene scene, LoadSceneMode mode)
	{
		switch (scene.name)
		{
			case "MainMenu":
				MainMenuScene();
				break;
			case "LoreTransition":
				Transform canvas = Canvas();
				Button("Next", canvas, Add<LoreTransition>(new GameObject("Lore"), "Lore", Text("LoreText", canvas)).Next);
				break;
			case "ChoiceMenu":
				ChoiceMenuScene();
				break;
			default:
				LevelScene();
				break;
		}
	}

	private static void MainMenuScene()
	{
		Transform canvas = Canvas();
		GameObject mainMenu = Ui("MainMenu", canvas), levelMenu = Ui("LevelMenu", canvas);
		levelMenu.SetActive(false);
		MainMenu menu = Add<MainMenu>(new GameObject("Menu"), "mainMenu", mainMenu, "levelMenu", levelMenu,
			"levelButton", LevelButton("LevelButton"), "lockedlevelButton", LevelButton("LockedLevelButton"), "canvas", canvas.GetComponent<Canvas>());
		Button("Play", mainMenu.transform, menu.Play);
		Button("Levels", mainMenu.transform, menu.Levels);
		Button("Quit", mainMenu.transform, menu.Quit);
		Button("Back", levelMenu.transform, menu.Back);
	}

	private static Button LevelButton(string name)
	{
		GameObject prefab = Button(name, null, null);
		Text("Label", prefab.transform);
		SceneManager.MoveGameObjectToScene(prefab, default);
		return prefab.GetComponent<Button>();
	}

	private static void ChoiceMenuScene()
	{
		Transform canvas = Canvas();
		ChoiceMenu choice = Add<ChoiceMenu>(new GameObject("Choice"), "NumberOfFaces", Text("NumberOfFaces", canvas),
			"FaceNumChoice", Text("FaceNumChoice", canvas), "FaceTypeChoice", Text("FaceTypeChoice", canvas), "Description", Text("Description", canvas));
		Button("LeftDice", canvas, choice.LeftDiceScroll);
		Button("RightDice", canvas, choice.RightDiceScroll);
		Button("LeftNum", canvas, choice.LeftNumScroll);
		Button("RightNum", canvas, choice.RightNumScroll);
		Button("LeftType", canvas, choice.LeftTypeScroll);
		Button("RightType", canvas, choice.RightTypeScroll);
		Button("Next", canvas, choice.Next);
	}

	private static void LevelScene()
	{
		var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
		cameraObject.transform.eulerAngles = new Vector3(20, 0, 0);
		Camera cam = Add<Camera>(cameraObject);

		Transform obstacles = new GameObject("Obstacles").transform;
		string[] tags = { "Untagged", "Mud", "Killing", "Invisible" };
		for (int i = 0; i < tags.Length; i++)
		{
			var obstacle = new GameObject(i == 0 ? "Ground" : tags[i]) { tag = tags[i], isStatic = i == 0 };
			obstacle.transform.parent = obstacles;
			obstacle.transform.position = new Vector3(3 * i, 0, 0);
			Add<Renderer>(obstacle);
			Add<Collider>(obstacle);
		}

		Transform canvas = Canvas();
		GameObject indicators = Ui("Indicators", canvas);
		Wire(indicators.transform, "anchorMin", new Vector2(1, 1), "anchorMax", new Vector2(1, 1), "offsetMin", new Vector2(-300, -100), "offsetMax", new Vector2(-20, -30));
		Add<Indicator>(indicators, "rollsLeft", Text("RollsLeft", indicators.transform), "face", Text("Face", indicators.transform));
		GameObject tutorial = Ui("Tutorial", canvas);
		Button("TutorialNext", tutorial.transform, Add<Tutorial>(tutorial, "text", Text("TutorialText", tutorial.transform), "tutorial", tutorial).Next);

		PauseMenu pauseMenu = canvas.gameObject.AddComponent<PauseMenu>();
		GameObject pause = Button("Pause", canvas, pauseMenu.Pause);
		Wire(pause.transform, "anchorMin", new Vector2(0, 1), "anchorMax", new Vector2(0, 1), "offsetMin", new Vector2(30, -80), "offsetMax", new Vector2(90, -20));
		GameObject pausePanel = Ui("PauseMenu", canvas, false), end = Ui("EndScreen", canvas, false);
		GameObject kill = Ui("KillScreen", canvas, false), restart = Ui("RestartScreen", canvas, false);
		Button("Unpause", pausePanel.transform, pauseMenu.Unpause);
		Button("Restart", pausePanel.transform, pauseMenu.Restart);
		Button("ChangeDice", pausePanel.transform, pauseMenu.DiceChoice);
		Button("Menu", pausePanel.transform, pauseMenu.Menu);
		Button("NextLevel", end.transform, pauseMenu.NextLevel);
		Button("Restart", kill.transform, pauseMenu.Restart);
		Button("Restart", restart.transform, pauseMenu.Restart);
		Wire(pauseMenu, "pauseMenu", pausePanel, "pauseButton", pause, "tutorial", tutorial);
		Add<ScaleUI>(canvas.gameObject, "pauseButton", pause, "indicators", indicators, "canvas", canvas.GetComponent<Canvas>());

		var projectionObject = new GameObject("Projection");
		Projection projection = Add<Projection>(projectionObject, "lineRenderer", Add<LineRenderer>(projectionObject),
			"maxPhysicsFrameIterations", 50, "obstaclesParent", obstacles);
		object[] dieFields = { "Indicators", indicators, "EndScreen", end, "KillScreen", kill, "RestartScreen", restart,
			"pauseButton", pause, "tutorial", tutorial, "projection", projection };
		Add<InitLevel>(new GameObject("InitLevel"), "D6BasePrefab", Die<D6>("D6", cam, dieFields), "D10BasePrefab", Die<D10>("D10", cam, dieFields));
	}

	private static GameObject Die<T>(string name, Camera cam, object[] fields) where T : Die
	{
		var die = new GameObject(name);
		Add<Rigidbody>(die);
		Add<Collider>(die);
		Add<T>(die, fields);
		Add<CameraMovement>(die, "cam", cam, "target", die.transform);
		SceneManager.MoveGameObjectToScene(die, default);
		return die;
	}

	private static Transform Canvas()
	{
		GameObject canvas = Ui("Canvas", null);
		Add<Canvas>(canvas);
		return canvas.transform;
	}

	private static GameObject Ui(string name, Transform parent, bool active = true)
	{
		var go = new GameObject(name);
		go.AddComponent<RectTransform>();
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	private static TMP_Text Text(string name, Transform parent) => Add<TMP_Text>(Ui(name, parent));

	private static GameObject Button(string name, Transform parent, UnityAction click)
	{
		GameObject go = Ui(name, parent);
		Add<Button>(go).onClick.AddListener(click);
		return go;
	}

	private static T Add<T>(GameObject go, params object[] fields) where T : Component => Wire(go.AddComponent<T>(), fields);

	// Sets serialized fields by name, as the scene loader does.
	private static T Wire<T>(T component, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
		{
			FieldInfo field = null;
			for (System.Type t = component.GetType(); field == null; t = t.BaseType)
				field = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			field.SetValue(component, fields[i + 1]);
		}
		return component;
	}
}

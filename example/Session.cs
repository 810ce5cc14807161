using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: loads the main menu, turns typed events into the stand-in's input, messages and
/// frames, and prints what the screen shows.
/// </summary>
public static class Session
{
	private static readonly Vector3 center = new(960, 540);

	public static void Main()
	{
		bool quit = false;
		Application.quitting += () => quit = true;
		Start();
		System.Console.Write(Screen());
		string line;
		while (!quit && (line = System.Console.ReadLine()) != null)
		{
			System.Console.WriteLine("> " + line);
			if (Run(line))
				System.Console.Write(Screen());
		}
	}

	public static void Start()
	{
		SceneManager.sceneLoaded -= Scenes.Build;
		SceneManager.sceneLoaded += Scenes.Build;
		SceneManager.LoadScene("MainMenu");
		Engine.Frame(2);
	}

	// Runs one host event; false when the line is not one.
	public static bool Run(string line)
	{
		string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : float.NaN).ToArray();
		GameObject die = Object.FindObjectsOfType<Die>().FirstOrDefault()?.gameObject;
		string name = string.Join(' ', words.Skip(1));
		Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name || b.GetComponentInChildren<TMP_Text>()?.text == name);
		GameObject other = GameObject.FindGameObjectsWithTag(name).FirstOrDefault();
		bool dieEvent = die != null && !n.Any(float.IsNaN);
		switch (words.FirstOrDefault())
		{
			case "click" when button != null:
				button.onClick.Invoke();
				Engine.Frame(2);
				return true;
			case "drag" when dieEvent && n.Length == 4:
				Input.mousePosition = new Vector3(n[0], n[1]);
				Input.SetMouseButton(0, true);
				die.SendMessage("OnMouseDown");
				for (int i = 0; i <= 2; i++)
				{
					Input.mousePosition = new Vector3(n[0] + (n[2] - n[0]) * i / 2, n[1] + (n[3] - n[1]) * i / 2);
					if (i > 0)
						die.SendMessage("OnMouseDrag");
					Engine.Frame();
				}
				Input.SetMouseButton(0, false);
				die.SendMessage("OnMouseUp");
				Engine.Frame();
				return true;
			case "land" when dieEvent && n.Length == 6:
				die.transform.SetPositionAndRotation(new Vector3(n[0], n[1], n[2]), Quaternion.Euler(new Vector3(n[3], n[4], n[5])));
				Rigidbody body = die.GetComponent<Rigidbody>();
				body.velocity = body.angularVelocity = Vector3.zero;
				Engine.Frame(2);
				return true;
			case "touch" or "leave" when die != null && other != null:
				die.SendMessage(words[0] == "touch" ? "OnCollisionEnter" : "OnCollisionExit", new Collision(other));
				Engine.Frame();
				return true;
			case "key" when name == "space":
				Input.PressKey(KeyCode.Space);
				Engine.Frame();
				return true;
			case "orbit" when n.Length == 2 && !n.Any(float.IsNaN):
				Input.mousePosition = center;
				Input.SetMouseButton(1, true);
				Engine.Frame();
				Input.mousePosition = center + new Vector3(n[0], n[1]);
				Engine.Frame();
				Input.SetMouseButton(1, false);
				Engine.Frame();
				return true;
			case "scroll" when n.Length == 1 && !n.Any(float.IsNaN):
				Input.SetAxis("Mouse ScrollWheel", n[0]);
				Engine.Frame();
				return true;
			case "frames" when int.TryParse(name, out int count):
				Engine.Frame(count);
				return true;
		}
		System.Console.WriteLine($"unknown event here: {line}");
		return false;
	}

	public static string Screen()
	{
		var s = new StringBuilder($"scene: {SceneManager.GetActiveScene().name}\n");
		foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>())
			s.Append($"text: {text.text}\n");
		s.Append($"buttons: {string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.name))}\n");
		Die die = Object.FindObjectsOfType<Die>().FirstOrDefault();
		if (die == null)
			return s.ToString();
		string[] screens = { "EndScreen", "KillScreen", "RestartScreen", "PauseMenu" };
		s.Append($"shown: {string.Join(", ", screens.Where(n => GameObject.Find(n) != null))}\n");
		s.Append($"die: {die.transform.position} velocity {die.GetComponent<Rigidbody>().velocity}\n");
		s.Append($"camera: {Camera.main.transform.position}\n");
		LineRenderer path = GameObject.Find("Projection").GetComponent<LineRenderer>();
		s.Append($"path: {path.positionCount} points" + (path.positionCount > 0 ? $", last {path.GetPosition(path.positionCount - 1)}\n" : "\n"));
		return s.ToString();
	}
}

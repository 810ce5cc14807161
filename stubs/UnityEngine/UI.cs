// Stand-in for the Unity engine, written from the game's calls (not Unity's code): events, buttons
// and texts. Nothing is drawn; the host clicks a button by invoking its onClick.
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		private UnityAction calls;

		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}

namespace UnityEngine.UI
{
	public class Button : Component
	{
		public UnityEvent onClick { get; } = new();
	}
}

namespace TMPro
{
	public class TMP_Text : UnityEngine.Component
	{
		public string text;
	}
}

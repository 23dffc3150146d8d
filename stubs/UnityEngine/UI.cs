// Stand-in of Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the components keep what the scripts
// set; a Button's onClick holds the inspector's persistent listeners (target + method name).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;
	}

	[Serializable]
	public class UnityEvent
	{
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();

		/// <summary>Inspector wiring: calls target's method (public, with no or one argument) on Invoke.</summary>
		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}
		/// <summary>
		/// Only the persistent calls run here. A Unity event also calls listeners added at run time
		/// with AddListener, which this stub lacks.
		/// </summary>
		public void Invoke()
		{
			foreach (PersistentCall c in persistentCalls.ToArray()) {
				if (c.target == null) continue;
				MethodInfo m = c.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
					.Where(x => x.Name == c.methodName && x.GetParameters().Length <= 1)
					.OrderBy(x => x.GetParameters().Length == (c.argument == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
				if (m == null) {
					Debug.LogError("Missing method " + c.methodName + " on " + c.target.name);
					continue;
				}
				Messages.Invoke(c.target, m, c.argument);
			}
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		/// <summary>
		/// This sets the alpha at once, ignoring duration and ignoreTimeScale, while Unity fades
		/// the alpha over the given duration.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.SetAlpha(alpha); }
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public bool resizeTextForBestFit;
		public int resizeTextMaxSize = 40;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
		public bool vertical = true;
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
	}

	public class GraphicRaycaster : MonoBehaviour { }

	public class LayoutElement : MonoBehaviour
	{
		public float minHeight = -1;
	}
}

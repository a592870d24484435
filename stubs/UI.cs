// Stand-in for Unity's UI (UnityEngine.UI Text, Slider, Button) and UnityEngine.Events: a Text prints its text
// when it comes into view or changes; a Slider calls its listeners when its value changes; a Button calls them
// when clicked.
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 a_Arg0);

	public class UnityEvent
	{
		readonly List<UnityAction> m_Listeners = new List<UnityAction>();
		public void AddListener(UnityAction a_Call) { m_Listeners.Add(a_Call); }
		public void Invoke() { m_Listeners.ForEach(call => call()); }
	}

	public class UnityEvent<T0>
	{
		readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> a_Call) { m_Listeners.Add(a_Call); }
		public void Invoke(T0 a_Arg0) { m_Listeners.ForEach(call => call(a_Arg0)); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : Behaviour
	{
		string m_Shown;

		public string text { get; set; } = "";

		// Prints the text when it comes into view, or changes while in view.
		internal void Show()
		{
			string shown = gameObject.activeInHierarchy && text != "" ? text : null;
			if (shown != null && shown != m_Shown)
			{
				Host.Say("[text] " + name + ": " + shown);
			}
			m_Shown = shown;
		}
	}

	public class Slider : Behaviour
	{
		float m_Value;
		public readonly UnityEvent<float> onValueChanged = new UnityEvent<float>();

		public float value
		{
			get { return m_Value; }
			set
			{
				if (value != m_Value)
				{
					m_Value = value;
					onValueChanged.Invoke(value);
				}
			}
		}
	}

	public class Button : Behaviour
	{
		public readonly UnityEvent onClick = new UnityEvent();
	}
}

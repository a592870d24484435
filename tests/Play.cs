using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using StandIn;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's scenes afresh through the stand-in and plays typed commands, as the start does.
public abstract class Play
{
	readonly StringWriter m_Output = new StringWriter();

	protected Play()
	{
		Host.Output = m_Output;
		Host.OnError = a_Error => ExceptionDispatchInfo.Throw(a_Error);
		Host.Start(Scenes.All);
	}

	protected string Output { get { return m_Output.ToString(); } }

	protected static void Run(params string[] a_Commands)
	{
		foreach (string command in a_Commands)
		{
			Program.Run(command);
		}
	}

	// From the menu into the game, playing.
	protected static void StartGame() { Run("click Start", "wait 30", "space"); }

	// Into the kitchen, through its fill cycle, to delivering.
	protected static void FillTray() { Run("move Player 0 0 3", "wait 130"); }

	protected static T Get<T>(string a_Name) where T : Component { return Host.Find(a_Name).GetComponent<T>(); }

	protected static T Field<T>(object a_Target, string a_Name)
	{
		return (T)a_Target.GetType().GetField(a_Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(a_Target);
	}
}

using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scene with the commands a player types.
public static class Play
{
	// A fresh world from the example, then the commands; returns what they printed.
	public static string Run(params string[] lines)
	{
		Host.Start();
		return Then(lines);
	}

	public static string Then(params string[] lines) => string.Join("\n", lines.Select(Host.Command));

	// A fresh world, the wake-up, then looks at each name and presses Action.
	public static void Woke(params string[] names)
	{
		Run("wait 14");
		Press(names);
	}

	public static bool On(string name) => GameObject.Find(name);

	// After the wake-up: looks at each name and presses Action.
	public static string Press(params string[] names) => Then(names.SelectMany(n => new[] { "look " + n, "button Action" }).ToArray());

	public static Action Game => GameObject.Find("_Game").GetComponent<Action>();

	public static T Get<T>(string name) where T : class => Engine.objects.First(o => o.name == name).GetComponent<T>();
}

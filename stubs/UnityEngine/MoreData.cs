// Engine stand-in, data: a new run of the player starts the game's static fields anew, as a new process would.
// The fields that the game can change (not const, not readonly) go back to the values they had before the
// first run: a plain singleton (TinyAudio) or a static event does not carry objects of an ended run.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		static List<(FieldInfo field, object value)> gameStatics;

		static void ResetGameStatics()
		{
			if (gameStatics == null)
			{
				gameStatics = new List<(FieldInfo, object)>();
				Assembly game;
				try { game = Assembly.Load(new AssemblyName("Game")); } catch (System.IO.FileNotFoundException) { return; }
				foreach (Type t in game.GetTypes())
					if (!t.ContainsGenericParameters)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.IsLiteral && !f.IsInitOnly) gameStatics.Add((f, f.GetValue(null)));
			}
			foreach ((FieldInfo field, object value) in gameStatics) field.SetValue(null, value);
		}
	}
}

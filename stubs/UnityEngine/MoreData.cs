// Engine stand-in, data: a new run of the player starts the game's static fields anew, as a new process would.
// The fields that the game can change (not const, not readonly) go back to the values they had before the
// first run: a plain singleton (TinyAudio) or a static event does not carry objects of an ended run. A type
// whose static constructor made objects of the run (KPIHelper's helper object) has that constructor run again.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace UnityEngine
{
	public static partial class Engine
	{
		static List<(FieldInfo field, object value)> gameStatics;
		static readonly Dictionary<Type, Action> staticConstructorsMakingObjects = new Dictionary<Type, Action>();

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
							if (!f.IsLiteral && !f.IsInitOnly)
							{
								gameStatics.Add((f, f.GetValue(null)));
								if (f.GetValue(null) is Object && t.TypeInitializer != null) staticConstructorsMakingObjects[t] = CallOf(t.TypeInitializer);
							}
			}
			foreach ((FieldInfo field, object value) in gameStatics) field.SetValue(null, value);
			foreach (Action staticConstructor in staticConstructorsMakingObjects.Values) staticConstructor();
		}

		/// <summary>A call of the type initializer (reflection's Invoke does not run one a second time; a call from IL does).</summary>
		static Action CallOf(ConstructorInfo typeInitializer)
		{
			var method = new DynamicMethod("RunAgain", null, Type.EmptyTypes, typeInitializer.Module, true);
			ILGenerator il = method.GetILGenerator();
			il.Emit(OpCodes.Call, typeInitializer);
			il.Emit(OpCodes.Ret);
			return (Action)method.CreateDelegate(typeof(Action));
		}
	}
}

// Test helper: one run of the game, as if the program were started afresh. The stand-in, the
// game and the example player load into their own load context, so every static starts anew;
// the data folder (GAME_DATA) is new unless a test hands one on to play a later start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public sealed class Game : IDisposable
	{
		static readonly string[] Own = { "Example", "Game", "UnityEngine" };

		sealed class Context : AssemblyLoadContext
		{
			public Context() : base(true) { }

			protected override Assembly Load(AssemblyName name)
			{
				string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
				return Own.Contains(name.Name) || name.Name.StartsWith("StbImage") ? LoadFromAssemblyPath(path) : null;
			}
		}

		readonly Context context = new Context();
		readonly StringWriter output = new StringWriter();
		readonly Type player;
		int read;
		bool ended;

		public string Data { get; }

		public Game(string data = null, string web = null, string platform = null)
		{
			Data = data ?? Directory.CreateTempSubdirectory("game-").FullName;
			Environment.SetEnvironmentVariable("GAME_DATA", Data);
			Environment.SetEnvironmentVariable("GAME_WEB", web);
			Environment.SetEnvironmentVariable("GAME_PLATFORM", platform);
			player = Type("Example.Player");
			player.GetMethod("Start").Invoke(null, new object[] { output });
		}

		public Type Type(string name)
		{
			foreach (string assembly in Own)
			{
				Type t = context.LoadFromAssemblyName(new AssemblyName(assembly)).GetType(name);
				if (t != null)
					return t;
			}
			throw new ArgumentException("no type " + name);
		}

		/// <summary>Runs the commands, one a line, and returns what the player printed meanwhile.</summary>
		public string Run(string script)
		{
			foreach (string line in script.Split('\n'))
				player.GetMethod("Do").Invoke(null, new object[] { line });
			return Output();
		}

		public string Output()
		{
			string all = output.ToString();
			string fresh = all.Substring(read);
			read = all.Length;
			return fresh;
		}

		/// <summary>The lines that `look` prints, as path to text ("[button]" for tappable objects).</summary>
		public Dictionary<string, string> Look(string under = null)
		{
			Dictionary<string, string> screen = new Dictionary<string, string>();
			foreach (string line in Run(under == null ? "look" : "look \"" + under + "\"").Split('\n'))
			{
				string l = line.TrimEnd('\r');
				if (l.EndsWith(" [button]"))
					screen[l.Substring(0, l.Length - 9)] = "[button]";
				else if (l.Contains(": ") && !l.StartsWith("error"))
					screen[l.Substring(0, l.IndexOf(": "))] = l.Substring(l.IndexOf(": ") + 2);
			}
			return screen;
		}

		/// <summary>The active object of that name, for a look at its components.</summary>
		public dynamic Find(string name)
		{
			return player.GetMethod("Named").Invoke(null, new object[] { name });
		}

		public dynamic Component(string objectName, string typeName)
		{
			object go = Find(objectName);
			return go.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(go, new object[] { Type(typeName) });
		}

		/// <summary>Calls a static method of the game or the stand-in; whole numbers become enums
		/// where the method takes one.</summary>
		public object Call(string typeName, string method, params object[] args)
		{
			MethodInfo m = Type(typeName).GetMethods().First(x => x.Name == method && x.GetParameters().Length == args.Length);
			ParameterInfo[] ps = m.GetParameters();
			object[] converted = args.Select((a, i) => ps[i].ParameterType.IsEnum ? Enum.ToObject(ps[i].ParameterType, a) : a).ToArray();
			return m.Invoke(null, converted);
		}

		public object Static(string typeName, string member)
		{
			Type t = Type(typeName);
			FieldInfo f = t.GetField(member);
			return f != null ? f.GetValue(null) : t.GetProperty(member).GetValue(null);
		}

		public void SetStatic(string typeName, string member, object value)
		{
			Type t = Type(typeName);
			FieldInfo f = t.GetField(member);
			if (f != null)
				f.SetValue(null, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : value);
			else
				t.GetProperty(member).SetValue(null, value);
		}

		/// <summary>The player ends: the preferences are written to their file.</summary>
		public void End()
		{
			if (!ended)
				player.GetMethod("End").Invoke(null, null);
			ended = true;
		}

		/// <summary>The preferences as saved in the data folder, key to value text.</summary>
		public Dictionary<string, string> Saved()
		{
			Dictionary<string, string> saved = new Dictionary<string, string>();
			string file = Path.Combine(Data, "PlayerPrefs.txt");
			if (File.Exists(file))
				foreach (string line in File.ReadAllLines(file))
					saved[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 3);
			return saved;
		}

		public void Dispose()
		{
			End();
			context.Unload();
		}
	}
}

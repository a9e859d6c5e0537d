using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Runs a test body in a fresh load context, so the game, the engine stand-in and their statics
	/// start new, as a fresh start of the program does; the saved data lives in the given folder, Random
	/// starts from seed 0 (repeatable), and a network (Network) lasts until the body ends. The body must
	/// capture nothing (it is run again from its own method in the new context).
	/// </summary>
	public sealed class Isolated : AssemblyLoadContext
	{
		Isolated() : base(isCollectible: true) { }

		protected override Assembly Load(AssemblyName name)
		{
			if (name.Name.StartsWith("xunit"))
				return null;
			string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
		}

		public static string NewDataDir()
		{
			string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		/// <summary>A network: a folder WWW answers from, holding those files under it.</summary>
		public static void Network(params string[] files)
		{
			string root = NewDataDir();
			foreach (string file in files)
			{
				Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, file)));
				File.WriteAllText(Path.Combine(root, file), "bundle");
			}
			Environment.SetEnvironmentVariable("WWW_LOCAL_ROOT", root);
		}

		public static void Run(Action body, string dataDir = null)
		{
			MethodInfo method = body.Method;
			if (method.DeclaringType.Name.Contains("DisplayClass"))
				throw new ArgumentException("an isolated test body must capture nothing");
			string dir = dataDir ?? NewDataDir();
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
			Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", "0");
			Isolated context = new Isolated();
			try
			{
				Assembly tests = context.LoadFromAssemblyPath(method.DeclaringType.Assembly.Location);
				Type type = tests.GetType(method.DeclaringType.FullName);
				const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
				MethodInfo copy = type.GetMethod(method.Name, all);
				object target = null;
				if (!copy.IsStatic)
					target = type.GetField("<>9", all)?.GetValue(null) ?? Activator.CreateInstance(type, true);
				copy.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			finally
			{
				context.Unload();
				Environment.SetEnvironmentVariable("WWW_LOCAL_ROOT", null);
				if (dataDir == null)
					Directory.Delete(dir, true);
			}
		}
	}
}

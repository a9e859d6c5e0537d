using System;

namespace Launcher
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Session session = Session.Start();
			string line;
			while (!session.Ended && (line = Console.In.ReadLine()) != null)
			{
				Console.Out.Write(session.Do(line));
			}
			return 0;
		}
	}
}

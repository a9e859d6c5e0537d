/*
 * Boots the game, then runs each line of standard input as a command, printing its output until
 * input or the session ends.
 */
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
				try
				{
					Console.Out.Write(session.Do(line));
				}
				catch (ArgumentException e)
				{
					// A malformed command prints its message, and the loop goes on with the next
					// line.
					Console.Out.WriteLine(e.Message);
				}
			}
			return 0;
		}
	}
}

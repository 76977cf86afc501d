// Stands in for the phone itself: reads one device command per line from standard input and runs it on the phone (stubs/Android).
using System;
using Android.Runtime;

namespace Device
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var data = ".phone";
			for (var i = 0; i < args.Length - 1; i++)
				if (args[i] == "--data")
					data = args[i + 1];

			var phone = new Phone(data);
			string line;
			while (!phone.HasQuit && (line = Console.ReadLine()) != null)
			{
				if (Console.IsInputRedirected && line.Trim().Length > 0)
					Console.WriteLine("> " + line.Trim());
				Console.Write(phone.Run(line));
			}
			if (!phone.HasQuit)
				phone.Quit();
			return 0;
		}
	}
}

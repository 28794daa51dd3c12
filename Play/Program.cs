using System;
using UnityEngine;

namespace Play
{
	/// <summary>
	/// The start: builds the scene, then reads one command a line and runs frames for it, until
	/// the input ends, "quit", or the game quits.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			Session.Start(args.Length > 0 ? args[0] : "save");
			Console.WriteLine("commands: tap, click PANEL/BUTTON, hold left|right, release left|right, drag DX, key escape, wait SECONDS, show, load N, quit");
			string line;
			while ((line = Console.ReadLine()) != null && Session.Run(line)) { }
			PlayerPrefs.Save();
		}
	}
}

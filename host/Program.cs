// Plays the engine's part: writes the server address where DebugAccessSetting keeps it, loads build index 0, runs frames
// in real time (about 60 a second) and reads device commands from standard input between frames. A third argument "debug" starts
// a debug build (Scenes: the server/environment picker in initialize, the debug panels on the title).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		Scenes.Start(args[0], args[1], args.Length > 2 && args[2] == "debug");
		var lines = new BlockingCollection<string>();
		new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); }) { IsBackground = true }.Start();
		var clock = System.Diagnostics.Stopwatch.StartNew();
		long frame = 0;
		while (!EngineLoop.QuitRequested) {
			if (Device.Waiting == 0 && lines.TryTake(out string line)) {
				Console.Write(Device.Run(line));
				continue;
			}
			Device.Frame();
			long due = ++frame * 1000 / 60 - clock.ElapsedMilliseconds;
			if (due > 0) Thread.Sleep((int)due);
		}
	}
}

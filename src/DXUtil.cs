/*
 * Helpers for the DirectX code: the folder that holds the game's media files, and a timer in
 * seconds.
 */
using System;
using System.Diagnostics;
using System.IO;

public class DXUtil
{
	private static Stopwatch s_stopwatch = Stopwatch.StartNew();

	/// <summary>
	/// The Media folder beside the program, ending with a separator.
	/// </summary>
	public static string MediaPath
	{
		get
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Media") + Path.DirectorySeparatorChar;
		}
	}

	/// <summary>
	/// Only DirectXTimer.GetAbsoluteTime is used: it returns the seconds since the program started.
	/// </summary>
	public static double Timer(DirectXTimer command)
	{
		return s_stopwatch.Elapsed.TotalSeconds;
	}
}

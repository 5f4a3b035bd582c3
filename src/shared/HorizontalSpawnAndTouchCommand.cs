/*
 * Parses a text resource into a queue of spawn commands, one per line, for a horizontal
 * spawn-and-touch game. Each line starts with a case-insensitive keyword: wait with seconds, hide,
 * show, tap with a track, or shake with a track. A line that fails to parse is skipped and left
 * out of the queue. An error is logged for a bad number or an unknown keyword.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using UnityEngine;

namespace com.galdeno.santaquest.shared
{
public struct HorizontalSpawnAndTouchCommand
{

	public enum CommandType
	{
		Wait = 0,
		Hide = 1,
		Show = 2,
		Spawn0 = 3,
		Spawn1 = 4
	}

	public CommandType type;
	public int track;
	public float duration;

	private static Dictionary<string, int> db;

	public static Queue<HorizontalSpawnAndTouchCommand> parseFromResource(string path) {
		Queue<HorizontalSpawnAndTouchCommand> commands = new Queue<HorizontalSpawnAndTouchCommand>();

		// If the resource is missing or is not text, textAsset is null and the next line throws.
		TextAsset textAsset = Resources.Load(path) as TextAsset;
		string text = textAsset.text;

		// Blank lines are dropped here, so the line numbers in the logs count only non-empty
		// lines. A trailing '\r' is removed by the whitespace split below.
		string[] lines = text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
		for (int i = 0, numLines = lines.Length; i < numLines; i++) {
			string line = lines[i];
			string[] tokens = line.Split(new char[ 0 ], StringSplitOptions.RemoveEmptyEntries);
			int numTokens = tokens.Length;
			if (numTokens < 1) {
				continue;
			}
			string commandType = tokens[0].ToLower();
			HorizontalSpawnAndTouchCommand command = new HorizontalSpawnAndTouchCommand();
			switch (commandType) {
			case "wait":
				command.type = CommandType.Wait;
				// A wait, tap or shake line with no argument is skipped without logging an error.
				if (numTokens < 2) {
					continue;
				}
				try {
					// Uses the invariant culture so "0.5" parses the same under every device
					// locale.
					command.duration = float.Parse(tokens[1], CultureInfo.InvariantCulture);
				} catch {
					Debug.LogError("Line " + (i + 1) + ": Failed to parse as duration: " + tokens[1]);
					continue;
				}
				break;
			case "hide":
				command.type = CommandType.Hide;
				break;
			case "show":
				command.type = CommandType.Show;
				break;
			case "tap":
				command.type = CommandType.Spawn0;
				if (numTokens < 2) {
					continue;
				}
				try {
					// Tracks are written 1-based and stored 0-based: "tap 2" gives track 1. No
					// range check is made.
					command.track = int.Parse(tokens[1]) - 1;
				} catch {
					Debug.LogError("Line " + (i + 1) + ": Failed to parse as track number: " + tokens[1]);
					continue;
				}
				break;
			case "shake":
				command.type = CommandType.Spawn1;
				if (numTokens < 2) {
					continue;
				}
				try {
					command.track = int.Parse(tokens[1]) - 1;
				} catch {
					Debug.LogError("Line " + (i + 1) + ": Failed to parse as track number: " + tokens[1]);
					continue;
				}
				break;
			default:
				Debug.LogError("Line " + (i + 1) + ": Failed to parse as command type: " + commandType);
				continue;
			}
			commands.Enqueue(command);
		}

		return commands;
	}

}

}

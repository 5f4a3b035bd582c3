using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using com.galdeno.santaquest.example;
using com.galdeno.santaquest.shared;
using GooglePlayGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace com.galdeno.santaquest.tests
{
	/// <summary>
	/// One run of the example from a scene, with its own saved data, and what it printed.
	/// </summary>
	public sealed class Play : IDisposable
	{
		private readonly StringWriter output = new StringWriter();
		private int read;

		public Play(string scene = Scenes.first, string dataPath = null)
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			DataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "santaquest-tests", Guid.NewGuid().ToString("N"));
			Player.output = output;
			Player.dataPath = DataPath;
			Scenes.Register();
			Player.AddScene("Empty", () => { });
			Player.Start(scene);
			Do();
		}

		/// <summary>
		/// A run by a player who has played these games before, so their instructions stay hidden.
		/// </summary>
		public Play(string scene, params GameID[] played) : this("Empty")
		{
			foreach (GameID gameID in played)
			{
				PlayerPrefs.SetInt("com.santaquest.santaquest.shared.PlayedGame" + gameID, 1);
			}
			PlayerPrefs.Save();
			Player.Start(scene);
			Do();
		}

		public string DataPath { get; private set; }

		/// <summary>
		/// Everything printed so far.
		/// </summary>
		public string Output
		{
			get { return output.ToString(); }
		}

		/// <summary>
		/// Runs typed lines and returns what they, or the start before them, printed.
		/// </summary>
		public string Do(params string[] lines)
		{
			foreach (string line in lines)
			{
				Commands.Execute(line);
			}
			string all = output.ToString();
			string printed = all.Substring(read);
			read = all.Length;
			return printed;
		}

		public static T Find<T>(string name) where T : Component
		{
			foreach (GameObject gameObject in Player.Find(name))
			{
				T component = gameObject.GetComponent<T>();
				if (component != null)
				{
					return component;
				}
			}
			return null;
		}

		/// <summary>
		/// A serialized field that the scene set, read as a scene file would hold it.
		/// </summary>
		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>
		/// Gives SocialHelper a new games client, which has not signed in and holds nothing.
		/// </summary>
		public static void SignOut()
		{
			typeof(SocialHelper).GetField("client", BindingFlags.NonPublic | BindingFlags.Static)
				.SetValue(null, PlayGamesClientFactory.GetPlatformPlayGamesClient());
		}

		public void Dispose()
		{
			Player.Shutdown();
			Assert.Equal(0, Player.exceptions);
		}
	}
}

// A plain stand-in for Game Jolt's API (its sign-in and scores service, which is not reachable here):
// a user signs in only through a host's or a test's own call, and scores stay in memory.
using System.Collections.Generic;

namespace GameJolt.API.Core {

	/// <summary>One instance per type, made when it is first asked for.</summary>
	public class MonoSingleton<T> where T : class, new() {
		static T instance;
		public static T Instance { get { return instance ?? (instance = new T()); } set { instance = value; } }
	}
}

namespace GameJolt.API {

	public class User {
		public string Name;
	}

	public class Manager : Core.MonoSingleton<Manager> {
		public User CurrentUser;
		public List<string> Scores = new List<string>();
		public void SignIn(string name) { CurrentUser = new User { Name = name }; }
	}

	public static class Scores {
		/// <summary>Keeps the score under the signed-in user.</summary>
		public static void Add(int value, string text) {
			Manager.Instance.Scores.Add(Manager.Instance.CurrentUser.Name + " " + text);
		}
	}
}

namespace GameJolt.UI {

	/// <summary>Shows its windows by printing them, and keeps the last one shown for a caller to read.</summary>
	public class Manager : API.Core.MonoSingleton<Manager> {
		public string Shown;

		public void ShowLeaderboards() { Show("Leaderboard: " + string.Join(", ", API.Manager.Instance.Scores)); }
		public void ShowSignIn() { Show("Sign in"); }

		void Show(string window) {
			Shown = window;
			System.Console.WriteLine(window);
		}
	}
}

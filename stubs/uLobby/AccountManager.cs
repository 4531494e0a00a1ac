// Stand-in for uLobby's account client: the accounts live in the in-process LobbyServer.
using System;

namespace uLobby
{
	public enum AccountError
	{
		InvalidPassword,
		UnknownUsername,
		AlreadyLoggedIn,
		EmailAlreadyRegistered,
	}

	public class Account
	{
		public string name;
		/// <summary>
		/// Custom account data; here the player's handle, read with ReadString.
		/// </summary>
		public uLink.BitStream data;

		public Account(string name, string handle)
		{
			this.name = name;
			uLink.BitStream writer = new uLink.BitStream(true);
			writer.WriteString(handle);
			data = new uLink.BitStream(writer._data, true);
		}
	}

	public static class AccountManager
	{
		public static event Action<Account> OnAccountLoggedIn;
		public static event Action<Account> OnAccountRegistered;
		public static event Action<string, AccountError> OnLogInFailed;
		public static event Action<string, AccountError> OnRegisterFailed;

		static AccountManager()
		{
			UnityEngine.Engine.Resetting += () =>
			{
				OnAccountLoggedIn = null;
				OnAccountRegistered = null;
				OnLogInFailed = null;
				OnRegisterFailed = null;
			};
		}

		public static bool isLoggedIn
		{
			get { return LobbyServer.current != null; }
		}

		public static void RegisterAccount(string email, string password, string handle)
		{
			if (LobbyServer.Register(email, password, handle))
			{
				if (OnAccountRegistered != null)
					OnAccountRegistered(new Account(email, handle));
			}
			else if (OnRegisterFailed != null)
				OnRegisterFailed(email, AccountError.EmailAlreadyRegistered);
		}

		/// <summary>
		/// On success the account event comes first, then the lobby sends the player model.
		/// </summary>
		public static void LogIn(string email, string password)
		{
			AccountError? error = LobbyServer.LogIn(email, password);
			if (error != null)
			{
				if (OnLogInFailed != null)
					OnLogInFailed(email, error.Value);
				return;
			}
			if (OnAccountLoggedIn != null)
				OnAccountLoggedIn(new Account(email, LobbyServer.current.handle));
			LobbyServer.SendPlayerModel();
		}

		public static void LogOut()
		{
			LobbyServer.current = null;
		}
	}
}

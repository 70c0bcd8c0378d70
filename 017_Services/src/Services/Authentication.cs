using System;
using System.Linq;

using BrideDex.Aura.Cache;
using BrideDex.Aura.Instruments;

using EvviVio.Resources;

namespace BackOffice.Service {
	/// <summary>
	/// The back office's sign-in check. A token (the uid a client passes to every GetToken) is valid while
	/// the session it names is in the cache; it names the signed-in user.
	/// </summary>
	public static class Authentication {
		private const string Session = "BACKOFFICE_SESSION_";

		/// <summary>Signs a user in (User.LoginFromiOS) and answers the token of the new session.</summary>
		public static string SignIn (string user, string password) {
			var usr = new User ().LoginFromiOS (user, Encryption.GetMd5Hash (password));
			var token = ShortGuid.NewGuid ().Value;
			State.Add (Session + token, usr.ID, Config.GetTSTimeOut ());
			return token;
		}

		/// <summary>Throws unless the token names a session whose user may use the system (MENU) type; -1: any.</summary>
		public static void ValidateToken (string token, int type) {
			var userId = string.IsNullOrEmpty (token) ? null : State.Get (Session + token) as long?;
			if (userId == null) {
				throw new Exception (Messages.MSG_005);
			}
			if (type != -1 && !new Access ().GetAccess (userId.Value).Any (a => a.MENU_ID == type && a.ACCESS1)) {
				throw new Exception (Messages.MSG_003);
			}
		}
	}
}

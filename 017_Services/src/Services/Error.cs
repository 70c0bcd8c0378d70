/*
 * Validates the token, then writes the error to the log after a local timestamp, and returns an
 * empty string.
 */
using System;

using BrideDex.Aura.Instruments;

namespace BackOffice.Service {
	public class Error {
		public static string LogError (string token, string error) {
			Authentication.ValidateToken (token, -1);
			Log.LogError (string.Format ("{0} {1}\r\n", DateTime.Now.ToString ("yyyy-MM-dd  HH:mm:ss"), error));
			return string.Empty;
		}
	}
}

/*
 * Serves keyword text and comment markers for a file extension after validating the token. Two
 * static dictionaries are loaded once, when the type is initialised, from keywords.list and
 * comments.list in the Keywords directory. Both getters strip one leading dot from the extension
 * and return an empty string when nothing matches. Keyword text is read from disk on each call,
 * while comments come straight from the dictionary.
 */
using System;
using System.Collections.Specialized;
using System.IO;

using BrideDex.Aura.Instruments;

namespace BackOffice.Service {
	public class KeywordsProvider {
		/// <summary>
		/// Left empty when the list file is missing; StringDictionary keys are case-insensitive, so
		/// "CS" finds "cs".
		/// </summary>
		private static readonly StringDictionary KeywordsFileList = ReadKeywordsList ();
		private static readonly StringDictionary CommentsList = ReadCommentsList ();
		public static string GetKeywords (string token, string extension) {
			Authentication.ValidateToken (token, -1);
			var returnvalue = string.Empty;
			if (extension.StartsWith (".", StringComparison.OrdinalIgnoreCase)) {
				extension = extension.Substring (1);
			}
			// The mapped file is checked on every call; if it is absent, the method returns an
			// empty string.
			if (KeywordsFileList.ContainsKey (extension) && File.Exists (KeywordsFileList [extension])) {
				returnvalue = File.ReadAllText (KeywordsFileList [extension]);
			}
			return returnvalue;
		}

		public static string GetComments (string token, string extension) {
			Authentication.ValidateToken (token, -1);
			var returnvalue = string.Empty;
			if (extension.StartsWith (".", StringComparison.OrdinalIgnoreCase)) {
				extension = extension.Substring (1);
			}
			if (CommentsList.ContainsKey (extension)) {
				returnvalue = CommentsList [extension];
			}
			return returnvalue;
		}

		private static StringDictionary ReadKeywordsList () {
			var keywordsDir = Path.Combine (Paths.CurrentDirectory, "Keywords");
			var keywordsListFile = Path.Combine (keywordsDir, "keywords.list");
			var returnvalue = new StringDictionary ();
			if (!File.Exists (keywordsListFile)) {
				return returnvalue;
			}
			using (var sr = new StreamReader (keywordsListFile)) {
				string line;
				while ((line = sr.ReadLine ()) != null) {
					// Each line is "extension,name", so "cs,csharp" maps cs to
					// Keywords/csharp.keywords.
					string[] extensionKeywordsfile = line.Split (',');
					// Lines without exactly one comma are skipped, and a repeated extension makes
					// Add throw.
					if (extensionKeywordsfile.Length == 2) {
						var keywordsFile = Path.Combine (keywordsDir, string.Format ("{0}.keywords", extensionKeywordsfile [1]));
						returnvalue.Add (extensionKeywordsfile [0], keywordsFile);
					}
				}
			}
			return returnvalue;
		}

		private static StringDictionary ReadCommentsList () {
			var keywordsDir = Path.Combine (Path.Combine (Paths.CurrentDirectory, "Keywords"), "comments.list");
			var returnvalue = new StringDictionary ();
			if (!File.Exists (keywordsDir)) {
				return returnvalue;
			}
			using (var sr = new StreamReader (keywordsDir)) {
				string line;
				while ((line = sr.ReadLine ()) != null) {
					string[] extensionKeywordslist = line.Split (',');
					if (extensionKeywordslist.Length != 2) {
						continue;
					}
					// The second field is stored as-is as the comment marker for that extension.
					returnvalue.Add (extensionKeywordslist [0], extensionKeywordslist [1]);
				}
			}
			return returnvalue;
		}
	}
}

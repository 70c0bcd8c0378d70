/*
 * Manages users. Add and Update run Verify, which gathers every validation message and throws them
 * as one exception, and they store the password as an MD5 hash. Add grants the new user access to
 * all menus once its save has set the ID. Login needs a matching name, hash and admin flag;
 * LoginFromiOS drops the admin check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using BrideDex.Aura.Instruments;

using EvviVio.Database;
using EvviVio.Resources;

namespace BackOffice.Service {
	public class User {
		public void Add (USER user) {
			//verificar
			Verify (user);

			using (var entity = Connection.GetEntityConnection ()) {
				//acrescentar o utilizador
				user.PASSWORD = Encryption.GetMd5Hash (user.PASSWORD);
				entity.USERs.Add (user);
				entity.SaveChanges ();
			}

			//dar as permissoes
			var access = new Access ();
			// Comes after SaveChanges, which fills in user.ID for the new access rows.
			access.GrantAccess (user.ID);
		}

		public void Delete (USER user) {
			using (var entity = Connection.GetEntityConnection ()) {
				//dar delete de tudo
				var userdb = entity.USERs.Single (a => a.ID == user.ID);
				// The user's access rows are removed in the same save as the user.
				userdb.ACCESSes.ToList ().ForEach (access => entity.ACCESSes.Remove (access));
				entity.USERs.Remove (userdb);
				entity.SaveChanges ();
			}
		}

		public List<USER> GetUsers () {
			using (var entity = Connection.GetEntityConnection ()) {
				return entity.USERs.Select (a => a).ToList ();
			}
		}

		public USER Login (string user, string hash) {
			using (var entity = Connection.GetEntityConnection ()) {
				var usr = entity.USERs.SingleOrDefault (a => a.USER1 == user && a.PASSWORD == hash && a.ADMIN);
				if (usr == null) {
					throw new Exception (Messages.MSG_001);
				}
				return usr;
			}
		}

		public USER LoginFromiOS (string user, string hash) {
			using (var entity = Connection.GetEntityConnection ()) {
				var usr = entity.USERs.SingleOrDefault (a => a.USER1 == user && a.PASSWORD == hash);
				if (usr == null) {
					throw new Exception (Messages.MSG_006);
				}
				return usr;
			}
		}

		public void Update (USER user) {
			//verify
			Verify (user);

			using (var entity = Connection.GetEntityConnection ()) {
				var userDb = entity.USERs.Single (a => a.ID == user.ID);
				userDb.USER1 = user.USER1;
				userDb.NAME = user.NAME;
				userDb.ADMIN = user.ADMIN;
				//se a password for diferente
				if (userDb.PASSWORD != user.PASSWORD) {
					userDb.PASSWORD = Encryption.GetMd5Hash (user.PASSWORD);
				}
				entity.SaveChanges ();
			}
		}

		public void Verify (USER user) {
			var messages = new StringBuilder ();

			//se esta vazio o user
			if (string.IsNullOrEmpty (user.USER1)) {
				messages.AppendLine (Messages.USR_002);
			}

			//se o nome esta vazio
			if (string.IsNullOrEmpty (user.NAME)) {
				messages.AppendLine (Messages.USR_003);
			}

			//se a chave esta vazio
			if (string.IsNullOrEmpty (user.PASSWORD)) {
				messages.AppendLine (Messages.USR_004);
			}

			//caso esteja preenchido o user
			if (!string.IsNullOrEmpty (user.USER1)) {
				using (var entity = Connection.GetEntityConnection ()) {
					// SingleOrDefault throws if more than one user already shares this name.
					var usr = entity.USERs.SingleOrDefault (a => a.USER1 == user.USER1);
					if (usr != null) {
						//verificar se esta a tentar reaproveitar um nome de utilizador antigo
						if (usr.ID != user.ID) {
							messages.AppendLine (Messages.USR_001);
						}
						//rowversion - tracking
						else if (usr.ID != 0 && !usr.ROWVERSION.SequenceEqual (user.ROWVERSION)) {
							messages.AppendLine (Messages.MSG_002);
						}
					}
				}
			}

			string msg = messages.ToString ();
			if (!string.IsNullOrEmpty (msg)) {
				throw new Exception (msg);
			}
		}
	}
}

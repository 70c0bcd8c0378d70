/*
 * Reads and rewrites each user's menu access rows. GrantAccess builds one enabled row per menu, in
 * menu order, and passes them to UpdateAccess. UpdateAccess deletes the user's existing rows and
 * saves, then adds the new set and saves again.
 */
using System.Collections.Generic;
using System.Linq;

using EvviVio.Database;

namespace BackOffice.Service {
	public class Access {
		public List<ACCESS> GetAccess (long userid) {
			using (var entity = Connection.GetEntityConnection ()) {
				// Include loads each row's MENU, so callers can read it after the context is
				// disposed.
				return entity.ACCESSes.Include ("MENU").Where (a => a.USER_ID == userid).ToList ();
			}
		}

		public List<MENU> GetMenus () {
			using (var entity = Connection.GetEntityConnection ()) {
				return entity.MENUs.OrderBy (a => a.ORDER).ToList ();
			}
		}

		public void GrantAccess (long userid) {
			using (var entity = Connection.GetEntityConnection ()) {
				var accesses = entity.MENUs.OrderBy (a => a.ORDER).ToList ().Select (menu => new ACCESS { MENU_ID = menu.ID, USER_ID = userid, ACCESS1 = true }).ToList ();
				UpdateAccess (userid, accesses);
			}
		}

		public void UpdateAccess (long userid, List<ACCESS> accesses) {
			using (var entity = Connection.GetEntityConnection ()) {
				foreach (var access in entity.ACCESSes.Where (a => a.USER_ID == userid).ToList ()) {
					entity.ACCESSes.Remove (access);
				}
				entity.SaveChanges ();
				accesses.ForEach (a => entity.ACCESSes.Add (a));
				entity.SaveChanges ();
			}
		}
	}
}

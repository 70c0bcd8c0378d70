/*
 * Keeps a single license row. GetLicense returns the first row, or a new empty LICENSE when none
 * exists. Update inserts the given license when the table is empty; otherwise it copies only the
 * email and names onto the first row.
 */
using System.Linq;

using EvviVio.Database;

namespace BackOffice.Service {
	public class License {
		public LICENSE GetLicense () {
			using (var entity = Connection.GetEntityConnection ()) {
				return entity.LICENSEs.FirstOrDefault () ?? new LICENSE ();
			}
		}

		public void Update (LICENSE license) {
			using (var entity = Connection.GetEntityConnection ()) {
				if (!entity.LICENSEs.Any ()) {
					entity.LICENSEs.Add (license);
				} else {
					var licenseDb = entity.LICENSEs.FirstOrDefault ();
					if (licenseDb != null) {
						licenseDb.EMAIL = license.EMAIL;
						licenseDb.FIRSTNAME = license.FIRSTNAME;
						licenseDb.LASTNAME = license.LASTNAME;
					}
				}
				entity.SaveChanges ();
			}
		}
	}
}

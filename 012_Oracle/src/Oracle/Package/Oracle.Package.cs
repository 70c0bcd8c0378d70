/*
 * Lists Oracle packages for an owner, the procedures a package contains and the arguments of one
 * packaged routine. Each is resolved through Connection.GetPackage and labelled with AssignHeader.
 */
using BrideDex.Aura.Instruments;
using System.Data;

namespace BrideDex.Bridge.Oracle
{
    public class Package
    {
        public static System.Data.DataTable Packages(string token, string owner)
        {
            return Connection.GetPackage(token: token).Packages(owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Name",
                    "Owner",
                    "Created"
                });
        }

        /// <summary>
        /// pname names the package. Each child row is labelled as a procedure name and its owner.
        /// </summary>
        public static System.Data.DataTable Children(string token, string pname, string owner)
        {
            return Connection.GetPackage(token: token).Children(pname: pname, owner: owner).AssignHeader(fieldNames:
                new[]
                {
                    "Procedure Name",
                    "Owner"
                });
        }

        /// <summary>
        /// oname names the routine inside package pname, so both are needed to select one argument
        /// list.
        /// </summary>
        public static System.Data.DataTable Arguments(string token, string oname, string pname, string owner)
        {
            return Connection.GetPackage(token: token).Arguments(oname: oname, pname: pname, owner: owner).AssignHeader(
                              fieldNames:
                              new[]
                              {
                                  "Name",
                                  "Position",
                                  "Type",
                                  "Length",
                                  "Precision",
                                  "Scale",
                                  "Default"
                              });
        }
    }
}

/*
 * Holds a server audit specification's name, its audit and its actions as a table. Action lists
 * the fields of one action, but nothing here converts between the table and Action objects.
 */
using System;
using System.Data;

namespace BrideDex.Wrapper.Sql.DataContract
{
    public class ServerAuditSpecification_General
    {
        public string Name { get; set; }
        public string Audit { get; set; }
        public DataTable Actions { get; set; }
    }

    public class Action
    {
        public string AuditActionType { get; set; }
        public string ObjectClass { get; set; }
        public string Object { get; set; }
        public string ObjectName { get; set; }
        public string Principal { get; set; }
    }
}

/*
 * Reads Service Broker metadata (message types, contracts, queues, services, routes, remote
 * service bindings and broker priorities) from SQL Server databases through SMO. Two kinds of call
 * exist: list calls return jagged string arrays with one two-element row per object, and property
 * calls return a filled data-contract object for one named object. List calls go from a public
 * wrapper to a private overload taking a database name, then to an overload taking an SMO database
 * that walks the collection. All of them share the SMOConnection and Database members inherited
 * from DatabaseInfo. Before each read, SetDefaultInitFields asks SMO to load all fields of the
 * object type.
 */
using Smo = Microsoft.SqlServer.Management.Smo;
using BrideDex.Wrapper.Sql.DataContract.Database.Service_Broker;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Smo.Broker;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace BrideDex.Wrapper.Sql
{
    /// <summary>
    /// Adds Service Broker queries to the DatabaseInfo base. It holds no state of its own and works
    /// only through the inherited SMOConnection and Database members.
    /// </summary>
    public class DatabaseServiceBroker : DatabaseInfo
    {
        /// <summary>
        /// Passes the connection and the optional database name on to the base. The list helpers
        /// below fall back to the inherited Database when a caller gives no name.
        /// </summary>
        public DatabaseServiceBroker(SqlConnection connection, string database = null) : base(connection, database)
        {
        }
        /// <summary>
        /// The flag is matched against IsSystemObject with equality, not used as an include-all
        /// switch. Passing false returns only user-defined message types, and GetMessageTypes
        /// (true) returns only system ones, not every type.
        /// </summary>
        public string[][] GetUserMessagetTypes(string database = null) => GetMessageType(database, false);
        public string[][] GetMessageTypes(string database = null) => GetMessageType(database, true);
        public string[][] GetUserServiceContracts(string database = null) => GetServiceContract(database, false);
        public string[][] GetServiceContracts(string database = null) => GetServiceContract(database, true);
        /// <summary>
        /// The flag order is the reverse of the message type pair, but the meaning is the same:
        /// true keeps system queues and false keeps user queues.
        /// </summary>
        public string[][] GetQueues(string database = null) => GetQueue(database, true);
        public string[][] GetUserQueues(string database = null) => GetQueue(database, false);
        public string[][] GetBrokerServices(string database = null) => GetBrokerService(database, true);
        public string[][] GetUserBrokerServices(string database = null) => GetBrokerService(database, false);
        /// <summary>
        /// Routes, remote service bindings and priorities have no system/user filter, so every
        /// object in the collection comes back.
        /// </summary>
        public string[][] GetServiceRoutes(string database = null) => GetServiceRoute(database);
        public string[][] GetServiceBindings(string database = null) => GetServiceBinding(database);
        public string[][] GetBrokerPriorities(string database = null) => GetBrokerPriority(database);
        /// <summary>
        /// Looks up one message type by name and copies its owner, validation mode and schema
        /// collection details. If the object's IsSystemObject differs from the flag, the object is
        /// returned with no fields set instead of raising an error.
        /// </summary>
        public MessageTypeProperties GetMessageTypeProperties(string database = null, string messagename = null, bool IsSystemObject = false)
        {
            MessageTypeProperties messageTypeProperties = new MessageTypeProperties();
            // The database name is checked first. A null or empty name throws before any server
            // lookup, even though the parameter defaults to null.
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database name Is null Select Any Database Name");
            }
            // An SMO collection indexer returns null for an unknown name, and that null sends
            // control to the "Database Is Not Found" branch.
            var sourdatabase = this.SMOConnection.Databases[database];
            if (sourdatabase != null)
            {
                // Tells SMO to fetch every property of MessageType when the collection is loaded,
                // so reading the properties below does not cost a round trip each.
                this.SMOConnection.SetDefaultInitFields(typeof(MessageType), true);
                // The object name is checked only after the database is found. For example, a
                // missing database together with an empty message name reports "Database Is Not
                // Found".
                if (string.IsNullOrEmpty(messagename))
                {
                    throw new ArgumentNullException("Message Name Is Null Select Another Message Name");
                }
                MessageType messageType = sourdatabase.ServiceBroker.MessageTypes[messagename];
                if (messageType != null)
                {
                    // The caller's flag must match exactly. For example, asking for a system type
                    // by name with IsSystemObject=false returns an empty MessageTypeProperties.
                    if (messageType.IsSystemObject == IsSystemObject)
                    {
                        messageTypeProperties.Name = messageType.Name;
                        messageTypeProperties.Owner = messageType.Owner;
                        // Converts the SMO enum to a fixed display string. A value outside these
                        // four cases leaves MessageTypeValidation unset.
                        if (messageType.MessageTypeValidation.Equals(MessageTypeValidation.Empty))
                        {
                            messageTypeProperties.MessageTypeValidation = "Empty";
                        }
                        else if (messageType.MessageTypeValidation.Equals(MessageTypeValidation.None))
                        {
                            messageTypeProperties.MessageTypeValidation = "None";
                        }
                        else if (messageType.MessageTypeValidation.Equals(MessageTypeValidation.Xml))
                        {
                            messageTypeProperties.MessageTypeValidation = "Xml";
                        }
                        else if (messageType.MessageTypeValidation.Equals(MessageTypeValidation.XmlSchemaCollection))
                        {
                            messageTypeProperties.MessageTypeValidation = "Xmlschemacollection";
                        }
                        // The schema collection's name and its schema are copied as given. Both
                        // are set whatever the validation mode is.
                        messageTypeProperties.XMLSchemaCollation = messageType.ValidationXmlSchemaCollection;
                        messageTypeProperties.XMLSchemaCollationDatabase = messageType.ValidationXmlSchemaCollectionSchema;
                    }
                }
                else
                {
                    // This exception is plain System.Exception, so callers cannot tell it apart
                    // from "Database Is Not Found" by type, only by message.
                    throw new Exception("Message Name Is Not Found");
                }
            }
            else
            {
                throw new Exception("Database Is Not Found");
            }
            return messageTypeProperties;
        }
        /// <summary>
        /// Reads one service contract and lists each message type it allows with the side that may
        /// send it. The order of checks and the flag rule are the same as in
        /// GetMessageTypeProperties.
        /// </summary>
        public ContractsProperties GetContractsProperties(string database = null, string contractsname = null, bool IssystemObject = false)
        {
            ContractsProperties contractsProperties = new ContractsProperties();
            // A scratch object that is filled on each pass of the loop. Its values are then copied
            // into a fresh MessagetTypeContract, so each list entry is its own instance.
            MessagetTypeContract messagetTypeContract = new MessagetTypeContract();
            List<MessagetTypeContract> messagetTypeContracts = new List<MessagetTypeContract>();
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database name Is null Select Any Database Name");
            }
            var sourdatabase = this.SMOConnection.Databases[database];
            if (sourdatabase != null)
            {
                this.SMOConnection.SetDefaultInitFields(typeof(MessageType), true);
                if (string.IsNullOrEmpty(contractsname))
                {
                    throw new ArgumentNullException("Message Name Is Null Select Another Message Name");
                }
                // The local is named messageType but holds the ServiceContract found in the
                // ServiceContracts collection.
                ServiceContract messageType = sourdatabase.ServiceBroker.ServiceContracts[contractsname];
                if (messageType != null)
                {
                    // When the flag does not match, Name, Owner and MessageContract all stay at
                    // their defaults.
                    if (messageType.IsSystemObject == IssystemObject)
                    {
                        contractsProperties.Name = messageType.Name;
                        contractsProperties.Owner = messageType.Owner;
                        // Each MessageTypeMapping pairs a message type name with its
                        // MessageSource. ToString gives the enum member name, for example
                        // Initiator, Target or InitiatorAndTarget.
                        foreach (MessageTypeMapping item in messageType.MessageTypeMappings)
                        {
                            messagetTypeContract.MessageType = item.Name;
                            messagetTypeContract.SendBy = item.MessageSource.ToString();
                            // A new instance is added each time. Adding messagetTypeContract
                            // itself would put one shared object in the list many times, and every
                            // entry would show the last mapping.
                            messagetTypeContracts.Add(new MessagetTypeContract
                            {
                                MessageType = messagetTypeContract.MessageType,
                                SendBy = messagetTypeContract.SendBy
                            });
                        }
                        // The list is assigned even when there are no mappings, so a contract with
                        // no mappings yields an empty list rather than null.
                        contractsProperties.MessageContract = messagetTypeContracts;
                    }
                }
                else
                {
                    throw new Exception("Message Name Is Not Found");
                }
            }
            else
            {
                throw new Exception("Database Is Not Found");
            }
            return contractsProperties;
        }
        /// <summary>
        /// Reads one queue's activation, retention, enqueue settings, stored procedure details and
        /// message count. A queue with the wrong IsSystemObject flag comes back empty.
        /// </summary>
        public QueueProperties GetQueueProperties(string database = null, string queuename = null, bool IssystemObject = false)
        {
            QueueProperties queueProperties = new QueueProperties();
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database name Is null Select Any Database Name");
            }
            var sourdatabase = this.SMOConnection.Databases[database];
            if (sourdatabase != null)
            {
                this.SMOConnection.SetDefaultInitFields(typeof(MessageType), true);
                if (string.IsNullOrEmpty(queuename))
                {
                    throw new ArgumentNullException("Message Name Is Null Select Another Message Name");
                }
                // Queues are looked up by name alone through the collection indexer, with no
                // schema given.
                ServiceQueue messageType = sourdatabase.ServiceBroker.Queues[queuename];
                if (messageType != null)
                {
                    if (messageType.IsSystemObject == IssystemObject)
                    {
                        queueProperties.Name = messageType.Name;
                        // Converts the activation execution context to a label. Only Owner,
                        // ExecuteAsUser and Self are mapped; any other value leaves
                        // Executioncontext unset.
                        if (messageType.ActivationExecutionContext.Equals(ActivationExecutionContext.Owner))
                        {
                            queueProperties.Executioncontext = "Owner";
                        }
                        else if (messageType.ActivationExecutionContext.Equals(ActivationExecutionContext.ExecuteAsUser))
                        {
                            queueProperties.Executioncontext = "Executes As User";
                        }
                        else if(messageType.ActivationExecutionContext.Equals(ActivationExecutionContext.Self))
                        {
                            queueProperties.Executioncontext = "Self";
                        }
                        // The dates and flags below are copied straight from SMO with no
                        // conversion.
                        queueProperties.CreateDate = messageType.CreateDate;
                        queueProperties.LastModifiedDate = messageType.DateLastModified;
                        queueProperties.ContextPrincipal = messageType.ExecutionContextPrincipal;
                        queueProperties.FileGroup = messageType.FileGroup;
                        queueProperties.IsActivationEnabled = messageType.IsActivationEnabled;
                        queueProperties.IsEnqueuEnabled = messageType.IsEnqueueEnabled;
                        queueProperties.IsretentionEnabled = messageType.IsRetentionEnabled;
                        queueProperties.MaximumReaders = messageType.MaxReaders;
                        queueProperties.ProcedureDatabase = messageType.ProcedureDatabase;
                        queueProperties.ProcedureName = messageType.ProcedureName;
                        queueProperties.ProcedureSchema = messageType.ProcedureSchema;
                        // RowCount is the number of rows in the queue, so MessageCount is how many
                        // messages were waiting when SMO read the object.
                        queueProperties.MessageCount = messageType.RowCount;
                    }
                }
                else
                {
                    throw new Exception("Message Name Is Not Found");
                }
            }
            else
            {
                throw new Exception("Database Is Not Found");
            }
            return queueProperties;
        }
        /// <summary>
        /// Private counterpart for broker services. It returns the name, owner, queue name and
        /// schema, and the contracts the service is bound to.
        /// </summary>
        Services GetServicesProperties(string database, string servicename, bool IssystemObject)
        {
            Services services = new Services();
            ContractsMapped contractsMapped = new ContractsMapped();
            List<ContractsMapped> contractsMappeds = new List<ContractsMapped>();
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database name Is null Select Any Database Name");
            }
            var sourdatabase = this.SMOConnection.Databases[database];
            if (sourdatabase != null)
            {
                this.SMOConnection.SetDefaultInitFields(typeof(MessageType), true);
                if (string.IsNullOrEmpty(servicename))
                {
                    throw new ArgumentNullException("Message Name Is Null Select Another Message Name");
                }
                // Finds the service through the Services collection. The rest of the lookup
                // follows the same pattern as the other property getters.
                BrokerService messageType = sourdatabase.ServiceBroker.Services[servicename];
                if (messageType != null)
                {
                    if (messageType.IsSystemObject == IssystemObject)
                    {
                        services.Name = messageType.Name;
                        services.Owner = messageType.Owner;
                        services.QueueName = messageType.QueueName;
                        services.QueueSchema = messageType.QueueSchema;
                        // Only each mapping's Name is taken. Each name is copied into a new
                        // ContractsMapped so the list entries do not share one object.
                        foreach (ServiceContractMapping item in messageType.ServiceContractMappings)
                        {
                            contractsMapped.ContractName = item.Name;
                            contractsMappeds.Add(new ContractsMapped
                            {
                                ContractName = contractsMapped.ContractName,
                            });
                        }
                        // Set even when the service has no contract mappings, which gives an empty
                        // list.
                        services.ContractsMapped = contractsMappeds;
                    }
                }
                else
                {
                    throw new Exception("Message Name Is Not Found");
                }
            }
            else
            {
                throw new Exception("Database Is Not Found");
            }
            return services;
        }
        /// <summary>
        /// Reads one route's address, mirror address, broker instance, expiration, owner and remote
        /// service. There is no IsSystemObject flag here, so any route that is found is returned
        /// filled.
        /// </summary>
        public RouteProperties GetRouteProperties(string database = null, string routename = null)
        {
            RouteProperties routeProperties = new RouteProperties();
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database name Is null Select Any Database Name");
            }
            var sourdatabase = this.SMOConnection.Databases[database];
            if (sourdatabase != null)
            {
                this.SMOConnection.SetDefaultInitFields(typeof(MessageType), true);
                if (string.IsNullOrEmpty(routename))
                {
                    throw new ArgumentNullException("Message Name Is Null Select Another Message Name");
                }
                ServiceRoute messageType = sourdatabase.ServiceBroker.Routes[routename];
                // Unlike the getters that filter by flag, a route that exists is always copied
                // field by field.
                if (messageType != null)
                {
                        routeProperties.Name = messageType.Name;
                        routeProperties.Address = messageType.Address;
                        routeProperties.BrokerInstance = messageType.BrokerInstance;
                        routeProperties.ExpirationDate = messageType.ExpirationDate;
                        routeProperties.MirrorAddress = messageType.MirrorAddress;
                        routeProperties.Owner = messageType.Owner;
                        routeProperties.RemoteService = messageType.RemoteService;
                }
                else
                {
                    throw new Exception("Message Name Is Not Found");
                }
            }
            else
            {
                throw new Exception("Database Is Not Found");
            }
            return routeProperties;
        }
        /// <summary>
        /// Reads one remote service binding: its certificate user, anonymous setting, owner and
        /// remote service. Any binding that is found is returned filled, because there is no
        /// system/user filter.
        /// </summary>
        public RemoteserviceBindingProperties GetRemoteServiceBindingProperties(string database = null, string remotebinding = null)
        {
            RemoteserviceBindingProperties remoteserviceBindingProperties = new RemoteserviceBindingProperties();
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database name Is null Select Any Database Name");
            }
            var sourdatabase = this.SMOConnection.Databases[database];
            if (sourdatabase != null)
            {
                this.SMOConnection.SetDefaultInitFields(typeof(MessageType), true);
                if (string.IsNullOrEmpty(remotebinding))
                {
                    throw new ArgumentNullException("Message Name Is Null Select Another Message Name");
                }
                // The binding is looked up by name in RemoteServiceBindings. A null result goes to
                // the not-found exception below.
                RemoteServiceBinding messageType = sourdatabase.ServiceBroker.RemoteServiceBindings[remotebinding];
                if (messageType != null)
                {
                    remoteserviceBindingProperties.Name = messageType.Name;
                    remoteserviceBindingProperties.CerificateUser = messageType.CertificateUser;
                    remoteserviceBindingProperties.IsAnonymous = messageType.IsAnonymous;
                    remoteserviceBindingProperties.Owner = messageType.Owner;
                    remoteserviceBindingProperties.RemoteServices = messageType.RemoteService;
                }
                else
                {
                    throw new Exception("Message Name Is Not Found");
                }
            }
            else
            {
                throw new Exception("Database Is Not Found");
            }
            return remoteserviceBindingProperties;
        }
        /// <summary>
        /// Reads one conversation priority: its contract, local and remote service names, and its
        /// PriorityLevel. As with routes and bindings, no system/user check is made.
        /// </summary>
        public BrokerPriorities GetBrokerPriorityProperties(string database = null, string priority = null)
        {
            BrokerPriorities brokerPriorities = new BrokerPriorities();
            if (string.IsNullOrEmpty(database))
            {
                throw new ArgumentNullException("Database name Is null Select Any Database Name");
            }
            var sourdatabase = this.SMOConnection.Databases[database];
            if (sourdatabase != null)
            {
                this.SMOConnection.SetDefaultInitFields(typeof(MessageType), true);
                if (string.IsNullOrEmpty(priority))
                {
                    throw new ArgumentNullException("Message Name Is Null Select Another Message Name");
                }
                // Priorities are found by the priority's own name, not by the contract or service
                // it applies to.
                BrokerPriority brokerPriority = sourdatabase.ServiceBroker.Priorities[priority];
                if (brokerPriority != null)
                {
                    brokerPriorities.Name = brokerPriority.Name;
                    brokerPriorities.ContractName = brokerPriority.ContractName;
                    brokerPriorities.LocalServiceName = brokerPriority.LocalServiceName;
                    brokerPriorities.PriorityLevel = brokerPriority.PriorityLevel;
                    brokerPriorities.RemoteServiceName = brokerPriority.RemoteServiceName;
                }
                else
                {
                    throw new Exception("Message Name Is Not Found");
                }
            }
            else
            {
                throw new Exception("Database Is Not Found");
            }
            return brokerPriorities;
        }
        /// <summary>
        /// Resolves a database name to an SMO database. Null or empty means the inherited Database;
        /// otherwise it uses the server's Databases indexer.
        /// </summary>
        private string[][] GetMessageType(string database, bool IsSystemObject)
        {
            // The conditional expression has type Smo.Database, so the next call binds to the
            // overload taking a database object instead of calling itself again.
            var sqldatabase = string.IsNullOrEmpty(database) ? this.Database : this.SMOConnection.Databases[database];
            return GetMessageType(sqldatabase, IsSystemObject);
        }
        private string[][] GetServiceContract(string database, bool IsSystemObjectType)
        {
            var sqldatabase = string.IsNullOrEmpty(database) ? this.Database : this.SMOConnection.Databases[database];
            return GetServiceContract(sqldatabase, IsSystemObjectType);
        }
        private string[][] GetQueue(string database, bool IsSystemObject)
        {
            var sqldatabase = string.IsNullOrEmpty(database) ? this.Database : this.SMOConnection.Databases[database];
            return GetQueue(sqldatabase, IsSystemObject);
        }
        private string[][] GetBrokerService(string database, bool IsSystemObject = false)
        {
            var sqldatabase = string.IsNullOrEmpty(database) ? this.Database : this.SMOConnection.Databases[database];
            return GetBrokerService(sqldatabase, IsSystemObject);
        }
        private string[][] GetServiceRoute(string database)
        {
            var sqldatabase = string.IsNullOrEmpty(database) ? this.Database : this.SMOConnection.Databases[database];
            return GetServiceRoute(sqldatabase);
        }
        private string[][] GetServiceBinding(string database)
        {
            var sqldatabase = string.IsNullOrEmpty(database) ? this.Database : this.SMOConnection.Databases[database];
            return GetServiceBinding(sqldatabase);
        }
        private string[][] GetBrokerPriority(string database)
        {
            var sqldatabase = string.IsNullOrEmpty(database) ? this.Database : this.SMOConnection.Databases[database];
            return GetBrokerPriority(sqldatabase);
        }
        /// <summary>
        /// Walks every message type in the database and keeps those whose IsSystemObject equals the
        /// flag. Each row is {Owner, Name}; an empty collection gives an empty array, not null.
        /// </summary>
        private string[][] GetMessageType(Smo.Database database, bool IssystemObject)
        {
            List<string[]> output = new List<string[]>();
            // Asks SMO to load all fields while the collection is enumerated, so reading Owner and
            // IsSystemObject for each item does not query the server again.
            this.SMOConnection.SetDefaultInitFields(typeof(MessageType), true);
            foreach (MessageType message in database.ServiceBroker.MessageTypes)
            {
                if (message.IsSystemObject == IssystemObject)
                {
                    // Column 0 is the owner and column 1 is the name. Callers read rows by
                    // position.
                    output.Add(new string[] { message.Owner, message.Name });
                }
            }
            return output.ToArray();
        }
        /// <summary>
        /// Same filter and {Owner, Name} row shape as the message type list, applied to service
        /// contracts.
        /// </summary>
        private string[][] GetServiceContract(Smo.Database database, bool Isststemobject)
        {
            List<string[]> output = new List<string[]>();
            this.SMOConnection.SetDefaultInitFields(typeof(ServiceContract), true);
            foreach (ServiceContract message in database.ServiceBroker.ServiceContracts)
            {
                if (message.IsSystemObject == Isststemobject)
                {
                    output.Add(new string[] { message.Owner, message.Name });
                }
            }
            return output.ToArray();
        }
        /// <summary>
        /// For queues, column 0 is the Schema rather than the Owner. The queue's schema-qualified
        /// identity is therefore {Schema, Name}.
        /// </summary>
        private string[][] GetQueue(Smo.Database database, bool Issystemobject)
        {
            List<string[]> output = new List<string[]>();
            this.SMOConnection.SetDefaultInitFields(typeof(ServiceQueue), true);
            foreach (ServiceQueue message in database.ServiceBroker.Queues)
            {
                if (message.IsSystemObject == Issystemobject)
                {
                    // For example, a user queue dbo.OrderQueue yields the row {"dbo",
                    // "OrderQueue"} when the flag is false.
                    output.Add(new string[] { message.Schema, message.Name });
                }
            }
            return output.ToArray();
        }
        /// <summary>
        /// Lists broker services filtered by IsSystemObject, with rows of {Owner, Name}. When no
        /// flag is given, the default of false keeps only user services.
        /// </summary>
        private string[][] GetBrokerService(Smo.Database database, bool IsSystemobject = false)
        {
            List<string[]> output = new List<string[]>();
            this.SMOConnection.SetDefaultInitFields(typeof(BrokerService), true);
            foreach (BrokerService message in database.ServiceBroker.Services)
            {
                if (message.IsSystemObject == IsSystemobject)
                {
                    output.Add(new string[] { message.Owner, message.Name });
                }
            }
            return output.ToArray();
        }
        /// <summary>
        /// Lists every route with no filter. Column 0 holds the route's Address, not an owner.
        /// </summary>
        private string[][] GetServiceRoute(Smo.Database database)
        {
            List<string[]> output = new List<string[]>();
            this.SMOConnection.SetDefaultInitFields(typeof(ServiceRoute), true);
            foreach (ServiceRoute message in database.ServiceBroker.Routes)
            {

                // A row looks like {Address, Name}, so code that expects column 0 to be an owner
                // will read an address here.
                output.Add(new string[] { message.Address, message.Name });
            }
            return output.ToArray();
        }
        /// <summary>
        /// Lists every remote service binding as {Owner, Name}. There is no IsSystemObject check,
        /// so all bindings are included.
        /// </summary>
        private string[][] GetServiceBinding(Smo.Database database)
        {
            List<string[]> output = new List<string[]>();
            this.SMOConnection.SetDefaultInitFields(typeof(RemoteServiceBinding), true);
            foreach (RemoteServiceBinding message in database.ServiceBroker.RemoteServiceBindings)
            {
                
                    output.Add(new string[] { message.Owner, message.Name });
            }
            return output.ToArray();
        }
        /// <summary>
        /// Lists every broker priority with no filter. Each row is {ContractName, Name}.
        /// </summary>
        private string[][] GetBrokerPriority(Smo.Database database)
        {
            List<string[]> output = new List<string[]>();
            this.SMOConnection.SetDefaultInitFields(typeof(BrokerPriority), true);
            foreach (BrokerPriority message in database.ServiceBroker.Priorities)
            {

                // Column 0 is the contract the priority applies to, which lets callers group
                // priorities by contract.
                output.Add(new string[] { message.ContractName, message.Name });
            }
            return output.ToArray();
        }

    }
}

/*
 * Reads server metadata and collection contents through a Connection's client and returns each
 * result as a DataTable. Databases and Users go through Converter.ToDataTable with fixed field
 * maps, while Collections and Indexes fill their tables directly. Browse first infers a column
 * layout from sampled documents with CreateStructure, then fills rows by type code. Every returned
 * table has AcceptChanges called, so its rows start Unchanged.
 */
using BrideDex.Aura.Instruments;
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BrideDex.Wrapper.MongoDB
{
    public class Database
    {
        private readonly Connection connection;

        public Database(Connection connection)
        {
            this.connection = connection;
        }

        public DataTable Databases()
        {
            // One document per database; only name and sizeOnDisk become columns, headed Name and
            // Size.
            List<BsonDocument> list = connection.MongoClient.ListDatabases().ToList();

            OrderedDictionary<string, string> columns = new OrderedDictionary<string, string>()
            {
                { "name" , "C" }, // char
                { "sizeOnDisk" , "N" } //number
            };

            List<string> cellsHeader = new List<string>() { "Name", "Size" };

            return Converter.ToDataTable(list, columns, cellsHeader);
        }

        public DataTable Collections(string dbName)
        {
            var list = connection.MongoClient.GetDatabase(dbName).ListCollectionNames().ToList();
            var dt = new DataTable("Collections");
            dt.Columns.Add("Collection", typeof(string));
            foreach (var item in list)
                dt.Rows.Add(item);

            dt.AcceptChanges();
            return dt;
        }

        public DataTable Users(string dbName)
        {
            // Reads all of system.users in dbName with an empty filter; each document needs a
            // "user" field or ToDataTable throws.
            var list = connection.MongoClient.GetDatabase(dbName)
                    .GetCollection<BsonDocument>("system.users")
                    .Find("{}").ToList();

            OrderedDictionary<string, string> columns = new OrderedDictionary<string, string>()
            {
                { "user" , "C" }
            };

            List<string> cellsHeader = new List<string>() { "User" };

            return Converter.ToDataTable(list, columns, cellsHeader);
        }

        public DataTable Browse(string dbName, string collName)
        {

            var collection = connection.MongoClient.GetDatabase(dbName).GetCollection<BsonDocument>(collName);
            // The layout is sampled only from the first document and, when there are two or more,
            // the last one. Fields seen only in other documents get no column and are dropped from
            // their rows.
            var result = collection.Find(new BsonDocument()).FirstOrDefault();
            OrderedDictionary<string, string> columns = new OrderedDictionary<string, string>();
            if (result != null)
                CreateStructure(result, columns);
            var filter = new BsonDocument();
            var docList = collection.Find(filter).ToList();
            // CreateStructure overwrites codes, so the last document's types win for shared fields
            // and its new fields are appended. Example: first {name:"x", age:5} and last
            // {name:"y", age:"old", tag:true} give name C, age C, tag B.
            if (docList.Count > 1)
                CreateStructure(docList.LastOrDefault(), columns);

            var table = new DataTable();
            foreach (var col in columns)
            {
                // Codes "B" and "J" fall to the default and become string columns holding JSON
                // text.
                switch (col.Value)
                {
                    case "C":
                        table.Columns.Add(col.Key, typeof(string));
                        break;
                    case "N":
                        table.Columns.Add(col.Key, typeof(decimal));
                        break;
                    case "D":
                        table.Columns.Add(col.Key, typeof(DateTime));
                        break;
                    default:
                        table.Columns.Add(col.Key, typeof(string));
                        break;
                }
            }

            foreach (var doc in docList)
            {
                var row = table.NewRow();
                foreach (var element in doc.Elements)
                {
                    if (table.Columns.Contains(element.Name))
                    {
                        // BSON nulls, and values whose conversion throws, leave the cell as DBNull
                        // rather than failing the row.
                        switch (columns[element.Name])
                        {
                            case "C":
                                if (!element.Value.IsBsonNull)
                                    row[element.Name] = element.Value.ToString();
                                break;
                            case "N":
                                if (!element.Value.IsBsonNull)
                                {
                                    try
                                    {
                                        row[element.Name] = element.Value.ToDecimal();
                                    }
                                    catch { }
                                }
                                break;
                            case "D":
                                if (!element.Value.IsBsonNull)
                                {
                                    try
                                    {
                                        row[element.Name] = element.Value.ToUniversalTime();
                                    }
                                    catch { }
                                }
                                break;
                            default:
                                // Booleans, documents, arrays and other types are stored as
                                // indented JSON, or as the raw JSON if formatting throws.
                                if (!element.Value.IsBsonNull)
                                {
                                    string value = element.Value.ToJson();
                                    try
                                    {
                                        row[element.Name] = value.FormatJson();
                                    }
                                    catch { row[element.Name] = value; }
                                }
                                break;
                        }
                    }
                }
                table.Rows.Add(row);
            }

            table.AcceptChanges();
            return table;
        }

        public DataTable Indexes(string dbName, string collName)
        {
            // Each index document must have a string "name" and a "key" element, otherwise
            // GetElement throws; the key is shown as compact JSON.
            var index = connection.MongoClient.GetDatabase(dbName).GetCollection<BsonDocument>(collName).Indexes.List().ToList();
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Key", typeof(string));
            foreach (var ind in index)
                table.Rows.Add(ind.GetElement("name").Value.AsString, ind.GetElement("key").Value.ToJson());

            table.AcceptChanges();

            return table;
        }

        /// <summary>
        /// Adds fields to columns in first-seen order and sets each code from this document's
        /// value: N numeric, C string, B boolean, D BSON date, J anything else, including null or
        /// ObjectId.
        /// </summary>
        private static void CreateStructure(BsonDocument document, OrderedDictionary<string, string> columns)
        {
            foreach (var element in document.Elements)
            {
                // Adding with "C" only fixes the column position; the branch below always
                // overwrites the code.
                if (!columns.ContainsKey(element.Name))
                    columns.Add(element.Name, "C");

                if (element.Value.IsNumeric)
                    columns[element.Name] = "N";
                else if (element.Value.IsString)
                    columns[element.Name] = "C";
                else if (element.Value.IsBoolean)
                    columns[element.Name] = "B";
                else if (element.Value.IsBsonDateTime)
                    columns[element.Name] = "D";
                else
                    columns[element.Name] = "J";
            }
        }

    }
}

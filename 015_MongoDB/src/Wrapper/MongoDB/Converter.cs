/*
 * Turns driver results into display forms for Database. ToDataTable maps BSON documents to a typed
 * DataTable using an ordered field-to-type-code map and a parallel list of headers. FormatJson
 * re-indents compact JSON text.
 */
using BrideDex.Aura.Instruments;
using MongoDB.Bson;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BrideDex.Wrapper.MongoDB
{
    public static class Converter
    {
        private const string INDENT_STRING = "    ";

        /// <summary>
        /// Column i is named headers[i], so headers needs at least as many entries as columns. Any
        /// document missing a listed field makes dict[kv.Key] throw.
        /// </summary>
        public static DataTable ToDataTable(this List<BsonDocument> list, OrderedDictionary<string, string> columns, List<string> headers)
        {
            var dt = new DataTable();
            int i = 0;
            foreach (var col in columns)
            {
                Type tipo = null;
                switch (col.Value)
                {
                    case "C":
                        tipo = typeof(string);
                        break;
                    case "N":
                        tipo = typeof(decimal);
                        break;
                    case "D":
                        tipo = typeof(DateTime);
                        break;
                    default:
                        tipo = typeof(string);
                        break;
                }

                dt.Columns.Add(headers[i], tipo);
                i++;
            }

            foreach (var dict in from brow in list select brow.ToDictionary())
            {
                // Values are picked in column order, so each array lines up with the columns added
                // above.
                dt.Rows.Add(columns.Select(kv => dict[kv.Key]).ToArray());
            }
            dt.AcceptChanges();
            return dt;
        }

        public static string FormatJson(this string json)
        {
            int indentation = 0;
            int quoteCount = 0;
            // The lets mutate the counters, so the output is correct only for a single in-order
            // pass, as String.Concat makes. A quote is counted after it is read, so only commas
            // with an even quote count before them, which lie outside strings, break lines.
            // Openers indent after themselves and closers outdent before. Example: {"a":1,"b":[2]}
            // becomes lines {, "a":1, "b":[, 2, ], } indented 0, 4, 4, 8, 4, 0.
            var result =
                from ch in json
                let quotes = ch == '"' ? quoteCount++ : quoteCount
                let lineBreak = ch == ',' && quotes % 2 == 0 ? ch + Environment.NewLine + String.Concat(Enumerable.Repeat(INDENT_STRING, indentation)) : null
                let openChar = ch == '{' || ch == '[' ? ch + Environment.NewLine + String.Concat(Enumerable.Repeat(INDENT_STRING, ++indentation)) : ch.ToString()
                let closeChar = ch == '}' || ch == ']' ? Environment.NewLine + String.Concat(Enumerable.Repeat(INDENT_STRING, --indentation)) + ch : ch.ToString()
                select lineBreak == null ? (openChar.Length > 1 ? openChar : closeChar) : lineBreak;

            return String.Concat(result);
        }

    }
}

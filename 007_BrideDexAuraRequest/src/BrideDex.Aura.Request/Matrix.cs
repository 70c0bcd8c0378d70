/*
 * Request naming several tables, each with its own filters, sorts and paging.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace BrideDex.Aura.Request
{
	[DataContract]
	public class Matrix : Base
	{
		/// <summary>
		/// Only construction with new gets this empty list; serializers that skip constructors can
		/// leave Tables null.
		/// </summary>
		public Matrix()
		{
			Tables = new List<Table>();
		}

		[DataMember]
		public int PageSize { get; set; }

		[DataMember]
		public List<Table> Tables { get; set; }
	}
}

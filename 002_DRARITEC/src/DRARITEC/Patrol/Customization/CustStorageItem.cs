/*
 * One stored item record; the attributes make it serializable both as a classic serializable type
 * and through DataContractSerializer, where every member is required.
 */
using System;
using System.Runtime.Serialization;

namespace DRARITEC.Patrol.Customization
{
	[Serializable]
	[DataContract]
	public class CustStorageItem : ICustStorageItem
	{
		public CustStorageItem() {}

		#region Implementation of ICustStorageItem

		[DataMember(IsRequired = true)]
		public string StorageId { get; set; }
		[DataMember(IsRequired = true)]
		public string ItemId { get; set; }
		[DataMember(IsRequired = true)]
		public DateTime DeliverTime { get; set; }
		[DataMember(IsRequired = true)]
		public bool HasNewMark { get; set; }

		#endregion
	}
}

namespace Microsoft.Office.Interop.Outlook
{
	using System.Runtime.InteropServices;
	using System;
	using System.Collections;
	using System.Reflection;

	/// <summary>
	/// Embedded interop type: only the members declared here can be called, and the Guid and
	/// DispIds must match the mail client's type library exactly.
	/// </summary>
	[ComImport]
	[Guid("0006304B-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface AddressEntry
	{
		/// <summary>
		/// Returns null when the entry does not resolve to a contact item.
		/// </summary>
		[DispId(64240)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ContactItem GetContact();

		/// <summary>
		/// Returns null when the entry is not an Exchange user.
		/// </summary>
		[DispId(64241)]
		[return: MarshalAs(UnmanagedType.Interface)]
		ExchangeUser GetExchangeUser();

		OlAddressEntryUserType AddressEntryUserType
		{
			[DispId(64242)]
			get;
		}
	}
	[ComImport]
	[Guid("00063049-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface AddressList
	{
		AddressEntries AddressEntries
		{
			[DispId(256)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		string Name
		{
			[DispId(12289)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
	/// <summary>
	/// Values must keep the type library's numbering, since COM passes them as plain integers.
	/// </summary>
	[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlEditorType")]
	public enum OlEditorType
	{
		olEditorText = 1,
		olEditorHTML = 2,
		olEditorRTF = 3,
		olEditorWord = 4
	}
	/// <summary>
	/// Value is the default member, so COM callers may read and write it without naming it.
	/// </summary>
	[ComImport]
	[Guid("000630A7-0000-0000-C000-000000000046"), TypeIdentifier]
	[DefaultMember("Value")]
	public interface ItemProperty
	{
		string Name
		{
			[DispId(112)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// Marshalled as a VARIANT; the runtime type depends on the property.
		/// </summary>
		object Value
		{
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[DispId(0)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}

	[ComImport]
	[Guid("000630A8-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	[DefaultMember("Item")]
	public interface ItemProperties : IEnumerable
	{
		/// <summary>
		/// DispId -4 is the standard COM new-enumerator id; the custom marshaler wraps the returned
		/// enumerator so foreach works.
		/// </summary>
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();
	}
	[ComImport]
	[Guid("00063033-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface _AppointmentItem
	{
		string Body
		{
			[DispId(37120)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(37120)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		string EntryID
		{
			[DispId(61470)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		/// <summary>
		/// Modal is optional; leaving it out lets the client use its default behavior.
		/// </summary>
		[DispId(61606)]
		void Display([In, Optional, MarshalAs(UnmanagedType.Struct)] object Modal);

		string Location
		{
			[DispId(33288)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(33288)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		OlMeetingStatus MeetingStatus
		{
			[DispId(33303)]
			get;
			[DispId(33303)]
			[param: In]
			set;
		}
	}
	[ComImport]
	[Guid("00063006-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	public interface MAPIFolder
	{
		Items Items
		{
			[DispId(12544)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
	/// <summary>
	/// The numbers are flag combinations, e.g. 7 is received (3) plus canceled (5 has the 4 bit),
	/// so they are not consecutive.
	/// </summary>
	[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlMeetingStatus")]
	public enum OlMeetingStatus
	{
		olNonMeeting = 0,
		olMeeting = 1,
		olMeetingReceived = 3,
		olMeetingCanceled = 5,
		olMeetingReceivedAndCanceled = 7
	}
	/// <summary>
	/// Signatures must match the source event interface or the event sink fails to bind.
	/// </summary>
	[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ExplorersEvents_NewExplorerEventHandler")]
	public delegate void ExplorersEvents_NewExplorerEventHandler([MarshalAs(UnmanagedType.Interface), In] Explorer Explorer);

	[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.InspectorsEvents_NewInspectorEventHandler")]
	public delegate void InspectorsEvents_NewInspectorEventHandler([MarshalAs(UnmanagedType.Interface), In] Inspector Inspector);

	[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ExplorerEvents_10_CloseEventHandler")]
	public delegate void ExplorerEvents_10_CloseEventHandler();

	[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.InspectorEvents_10_CloseEventHandler")]
	public delegate void InspectorEvents_10_CloseEventHandler();
}

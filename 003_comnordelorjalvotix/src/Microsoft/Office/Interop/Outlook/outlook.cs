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
	[Guid("000630A7-0000-0000-C000-000000000046")]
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
	public delegate void ExplorersEvents_NewExplorerEventHandler([MarshalAs(UnmanagedType.Interface), In] Explorer Explorer);

	public delegate void InspectorsEvents_NewInspectorEventHandler([MarshalAs(UnmanagedType.Interface), In] Inspector Inspector);

	public delegate void ExplorerEvents_10_CloseEventHandler();

	public delegate void InspectorEvents_10_CloseEventHandler();

	/// <summary>
	/// The running mail client, as the add-in receives it at start-up.
	/// </summary>
	[ComImport]
	[Guid("00063001-0000-0000-C000-000000000046")]
	public interface Application
	{
		/// <summary>
		/// Returns null when no explorer window is open.
		/// </summary>
		[DispId(273)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Explorer ActiveExplorer();

		/// <summary>
		/// Returns null when no item window is open.
		/// </summary>
		[DispId(274)]
		[return: MarshalAs(UnmanagedType.Interface)]
		Inspector ActiveInspector();

		/// <summary>
		/// The new item is not shown until its Display is called.
		/// </summary>
		[DispId(266)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object CreateItem([In] OlItemType ItemType);

		/// <summary>
		/// "MAPI" is the only namespace type.
		/// </summary>
		[DispId(272)]
		[return: MarshalAs(UnmanagedType.Interface)]
		NameSpace GetNamespace([In, MarshalAs(UnmanagedType.BStr)] string Type);

		Explorers Explorers
		{
			[DispId(281)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		Inspectors Inspectors
		{
			[DispId(282)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
	/// <summary>
	/// A folder window. Close comes through ExplorerEvents_10_Event.
	/// </summary>
	[ComImport]
	[Guid("00063003-0000-0000-C000-000000000046")]
	public interface Explorer : ExplorerEvents_10_Event
	{
		Microsoft.Office.Core.CommandBars CommandBars
		{
			[DispId(8448)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
	[ComImport]
	[Guid("0006300F-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ExplorerEvents_10
	{
		[DispId(61448)]
		void Close();
	}
	[ComEventInterface(typeof(ExplorerEvents_10), typeof(ExplorerEvents_10))]
	[ComVisible(false)]
	public interface ExplorerEvents_10_Event
	{
		/// <summary>
		/// Raised once, as the window closes; the explorer is not usable afterwards.
		/// </summary>
		event ExplorerEvents_10_CloseEventHandler Close;
	}
	/// <summary>
	/// All open explorers; NewExplorer is raised for each window opened later.
	/// </summary>
	[ComImport]
	[Guid("0006300A-0000-0000-C000-000000000046")]
	public interface Explorers : ExplorersEvents_Event
	{
	}
	[ComImport]
	[Guid("00063078-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface ExplorersEvents
	{
		[DispId(61441)]
		void NewExplorer([In, MarshalAs(UnmanagedType.Interface)] Explorer Explorer);
	}
	[ComEventInterface(typeof(ExplorersEvents), typeof(ExplorersEvents))]
	[ComVisible(false)]
	public interface ExplorersEvents_Event
	{
		event ExplorersEvents_NewExplorerEventHandler NewExplorer;
	}
	/// <summary>
	/// An item window. Close comes through InspectorEvents_10_Event.
	/// </summary>
	[ComImport]
	[Guid("00063005-0000-0000-C000-000000000046")]
	public interface Inspector : InspectorEvents_10_Event
	{
		Microsoft.Office.Core.CommandBars CommandBars
		{
			[DispId(8448)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// The item shown: an AppointmentItem, MailItem, MeetingItem or another item type.
		/// </summary>
		object CurrentItem
		{
			[DispId(8450)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		OlEditorType EditorType
		{
			[DispId(8464)]
			get;
		}

		/// <summary>
		/// The HTML document being edited; valid only when EditorType is olEditorHTML.
		/// </summary>
		object HTMLEditor
		{
			[DispId(8462)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		/// <summary>
		/// The word processor's document, reached late-bound; valid only when EditorType is
		/// olEditorWord.
		/// </summary>
		object WordEditor
		{
			[DispId(8463)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		[DispId(8467)]
		void Activate();
	}
	[ComImport]
	[Guid("0006302A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface InspectorEvents_10
	{
		[DispId(61448)]
		void Close();
	}
	[ComEventInterface(typeof(InspectorEvents_10), typeof(InspectorEvents_10))]
	[ComVisible(false)]
	public interface InspectorEvents_10_Event
	{
		event InspectorEvents_10_CloseEventHandler Close;
	}
	/// <summary>
	/// All open item windows; NewInspector is raised for each one opened later.
	/// </summary>
	[ComImport]
	[Guid("00063008-0000-0000-C000-000000000046")]
	public interface Inspectors : InspectorsEvents_Event
	{
	}
	[ComImport]
	[Guid("00063079-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface InspectorsEvents
	{
		[DispId(61441)]
		void NewInspector([In, MarshalAs(UnmanagedType.Interface)] Inspector Inspector);
	}
	[ComEventInterface(typeof(InspectorsEvents), typeof(InspectorsEvents))]
	[ComVisible(false)]
	public interface InspectorsEvents_Event
	{
		event InspectorsEvents_NewInspectorEventHandler NewInspector;
	}
	/// <summary>
	/// An appointment or meeting; its members are those of _AppointmentItem.
	/// </summary>
	[ComImport]
	[Guid("00063033-0000-0000-C000-000000000046")]
	public interface AppointmentItem : _AppointmentItem
	{
	}
	[ComImport]
	[Guid("00063034-0000-0000-C000-000000000046")]
	public interface MailItem
	{
		string Subject
		{
			[DispId(55)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(55)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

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

		/// <summary>
		/// Holds, among others, the "Sent" property that tells a sent mail from one being written.
		/// </summary>
		ItemProperties ItemProperties
		{
			[DispId(64009)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
	/// <summary>
	/// A meeting request or response received; only its type is tested.
	/// </summary>
	[ComImport]
	[Guid("00063062-0000-0000-C000-000000000046")]
	public interface MeetingItem
	{
	}
	[ComImport]
	[Guid("00063002-0000-0000-C000-000000000046")]
	public interface NameSpace
	{
		[DispId(8459)]
		[return: MarshalAs(UnmanagedType.Interface)]
		MAPIFolder GetDefaultFolder([In] OlDefaultFolders FolderType);

		AddressLists AddressLists
		{
			[DispId(8461)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
	/// <summary>
	/// The items of a folder; the index is 1-based.
	/// </summary>
	[ComImport]
	[Guid("00063041-0000-0000-C000-000000000046")]
	public interface Items
	{
		int Count
		{
			[DispId(80)]
			get;
		}

		object this[object Index]
		{
			[DispId(81)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}
	}
	[ComImport]
	[Guid("00063021-0000-0000-C000-000000000046")]
	public interface ContactItem
	{
		string FullName
		{
			[DispId(12289)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		string HomeTelephoneNumber
		{
			[DispId(14857)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		string MobileTelephoneNumber
		{
			[DispId(14876)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		string BusinessTelephoneNumber
		{
			[DispId(14856)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
	[ComImport]
	[Guid("000630C9-0000-0000-C000-000000000046")]
	public interface ExchangeUser
	{
		string Name
		{
			[DispId(12289)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		string MobileTelephoneNumber
		{
			[DispId(14876)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		string BusinessTelephoneNumber
		{
			[DispId(14856)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
	/// <summary>
	/// Enumerating yields each AddressList.
	/// </summary>
	[ComImport]
	[Guid("00063048-0000-0000-C000-000000000046")]
	public interface AddressLists : IEnumerable
	{
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();
	}
	/// <summary>
	/// Enumerating yields each AddressEntry.
	/// </summary>
	[ComImport]
	[Guid("0006304A-0000-0000-C000-000000000046")]
	public interface AddressEntries : IEnumerable
	{
		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();
	}
	public enum OlItemType
	{
		olAppointmentItem = 1
	}
	public enum OlDefaultFolders
	{
		olFolderContacts = 10
	}
	/// <summary>
	/// Only the two kinds of entry whose phone numbers are read; other entries have other values.
	/// </summary>
	public enum OlAddressEntryUserType
	{
		olExchangeUserAddressEntry = 0,
		olOutlookContactAddressEntry = 10
	}
}

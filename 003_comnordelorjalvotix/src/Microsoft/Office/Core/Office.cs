namespace Microsoft.Office.Core
{
	using System.Runtime.InteropServices;
	using System;
	using System.Collections;
	using System.Reflection;
	/// <summary>
	/// Embedded type declaring only the members used; the DispIds must match the Office type
	/// library.
	/// </summary>
	[ComImport, TypeIdentifier]
	[Guid("000C0304-0000-0000-C000-000000000046")]
	public interface CommandBar : _IMsoOleAccDispObj, IAccessible
	{
		CommandBarControls Controls
		{
			[DispId(1610874883)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Removes the bar from the host, so any held reference to it is no longer usable.
		/// </summary>
		[DispId(1610874884)]
		void Delete();

		string Name
		{
			[DispId(1610874894)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1610874894)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		bool Visible
		{
			[DispId(1610874910)]
			get;
			[DispId(1610874910)]
			[param: In]
			set;
		}
	}
	/// <summary>
	/// Item is the default member, so indexed access works through COM.
	/// </summary>
	[ComImport, TypeIdentifier]
	[Guid("000C0306-0000-0000-C000-000000000046"), DefaultMember("Item")]
	public interface CommandBarControls : _IMsoDispObj, IEnumerable
	{
		/// <summary>
		/// All arguments are optional VARIANTs; omitted ones take the host's defaults. Temporary
		/// set to true keeps the control from being saved with the host's settings.
		/// </summary>
		[DispId(1610809344)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandBarControl Add(
			[In, Optional, MarshalAs(UnmanagedType.Struct)] object Type,
			[In, Optional, MarshalAs(UnmanagedType.Struct)] object Id,
			[In, Optional, MarshalAs(UnmanagedType.Struct)] object Parameter,
			[In, Optional, MarshalAs(UnmanagedType.Struct)] object Before,
			[In, Optional, MarshalAs(UnmanagedType.Struct)] object Temporary);
	}
	[ComImport, TypeIdentifier]
	[Guid("000C030A-0000-0000-C000-000000000046")]
	public interface CommandBarPopup : CommandBarControl, _IMsoOleAccDispObj, IAccessible
	{
		string Caption
		{
			// Caption reuses DispId 1610874883 within this interface's own dispatch table; it is
			// unrelated to CommandBar.Controls.
			[DispId(1610874883)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1610874883)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		string TooltipText
		{
			[DispId(1610874917)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1610874917)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		bool Visible
		{
			[DispId(1610874921)]
			get;
			[DispId(1610874921)]
			[param: In]
			set;
		}

		CommandBar CommandBar
		{
			[DispId(1610940416)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
	[ComImport, TypeIdentifier]
	[Guid("000C03A7-0000-0000-C000-000000000046")]
	public interface IRibbonUI
	{
		/// <summary>
		/// Makes the ribbon query its callbacks again for the given control id, so its state
		/// refreshes.
		/// </summary>
		[DispId(2)]
		void InvalidateControl([In, MarshalAs(UnmanagedType.BStr)] string ControlID);
	}
	/// <summary>
	/// CancelDefault is passed by reference; setting it to true suppresses the built-in action.
	/// </summary>
	[TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core._CommandBarButtonEvents_ClickEventHandler")]
	public delegate void _CommandBarButtonEvents_ClickEventHandler([MarshalAs(UnmanagedType.Interface), In] CommandBarButton Ctrl, [In, Out] ref bool CancelDefault);
}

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
	[ComImport]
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
	[ComImport]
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
	[ComImport]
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
	[ComImport]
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
	/// The host asks the add-in's ribbon object for its markup once per ribbon id (explorer, each
	/// kind of item window); null means no markup for that id.
	/// </summary>
	[ComImport]
	[Guid("000C0396-0000-0000-C000-000000000046")]
	public interface IRibbonExtensibility
	{
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string GetCustomUI([In, MarshalAs(UnmanagedType.BStr)] string RibbonID);
	}
	/// <summary>
	/// Passed to each ribbon callback: the control's id and tag from the markup, and the window
	/// (Explorer or Inspector) the control sits in.
	/// </summary>
	[ComImport]
	[Guid("000C0395-0000-0000-C000-000000000046")]
	public interface IRibbonControl
	{
		string Id
		{
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}

		object Context
		{
			[DispId(2)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}

		string Tag
		{
			[DispId(3)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
		}
	}
	/// <summary>
	/// CancelDefault is passed by reference; setting it to true suppresses the built-in action.
	/// </summary>
	public delegate void _CommandBarButtonEvents_ClickEventHandler([MarshalAs(UnmanagedType.Interface), In] CommandBarButton Ctrl, [In, Out] ref bool CancelDefault);
	[ComImport]
	[Guid("000C0300-0000-0000-C000-000000000046")]
	public interface _IMsoDispObj
	{
	}
	[ComImport]
	[Guid("000C0301-0000-0000-C000-000000000046")]
	public interface _IMsoOleAccDispObj : IAccessible
	{
	}
	[ComImport]
	[Guid("618736E0-3C3D-11CF-810C-00AA00389B71")]
	public interface IAccessible
	{
	}
	/// <summary>
	/// The bars of one explorer or inspector window; enumerating yields each CommandBar.
	/// </summary>
	[ComImport]
	[Guid("000C0302-0000-0000-C000-000000000046")]
	public interface CommandBars : _IMsoDispObj, IEnumerable
	{
		/// <summary>
		/// All arguments are optional VARIANTs: the bar's name, an MsoBarPosition, whether it
		/// replaces the menu bar, and whether it is dropped when the host closes.
		/// </summary>
		[DispId(1610809346)]
		[return: MarshalAs(UnmanagedType.Interface)]
		CommandBar Add(
			[In, Optional, MarshalAs(UnmanagedType.Struct)] object Name,
			[In, Optional, MarshalAs(UnmanagedType.Struct)] object Position,
			[In, Optional, MarshalAs(UnmanagedType.Struct)] object MenuBar,
			[In, Optional, MarshalAs(UnmanagedType.Struct)] object Temporary);

		[DispId(-4)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();
	}
	/// <summary>
	/// What CommandBarControls.Add returns; cast it to the button or popup that was asked for.
	/// </summary>
	[ComImport]
	[Guid("000C0308-0000-0000-C000-000000000046")]
	public interface CommandBarControl : _IMsoOleAccDispObj, IAccessible
	{
	}
	/// <summary>
	/// Click comes through _CommandBarButtonEvents_Event; Picture and Mask take the images as
	/// stdole.IPictureDisp (see ConvertImage).
	/// </summary>
	[ComImport]
	[Guid("000C030E-0000-0000-C000-000000000046")]
	public interface CommandBarButton : CommandBarControl, _IMsoOleAccDispObj, IAccessible, _CommandBarButtonEvents_Event
	{
		string Caption
		{
			[DispId(1610874883)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1610874883)]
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

		MsoButtonStyle Style
		{
			[DispId(1610940426)]
			get;
			[DispId(1610940426)]
			[param: In]
			set;
		}

		stdole.IPictureDisp Picture
		{
			[DispId(1610940430)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(1610940430)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}

		/// <summary>
		/// White pixels of the mask make the matching pixels of Picture transparent.
		/// </summary>
		stdole.IPictureDisp Mask
		{
			[DispId(1610940432)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[DispId(1610940432)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Interface)]
			set;
		}
	}
	/// <summary>
	/// Source interface of the button's events; the host calls Click on its sinks.
	/// </summary>
	[ComImport]
	[Guid("000C0351-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface _CommandBarButtonEvents
	{
		[DispId(1)]
		void Click([In, MarshalAs(UnmanagedType.Interface)] CommandBarButton Ctrl, [In, Out] ref bool CancelDefault);
	}
	[ComEventInterface(typeof(_CommandBarButtonEvents), typeof(_CommandBarButtonEvents))]
	[ComVisible(false)]
	public interface _CommandBarButtonEvents_Event
	{
		event _CommandBarButtonEvents_ClickEventHandler Click;
	}
	/// <summary>
	/// Numbered as in the type library; only the kinds of control the toolbars add.
	/// </summary>
	public enum MsoControlType
	{
		msoControlButton = 1,
		msoControlPopup = 10
	}
	public enum MsoButtonStyle
	{
		msoButtonIcon = 1,
		msoButtonCaption = 2,
		msoButtonIconAndCaption = 3
	}
	public enum MsoBarPosition
	{
		msoBarTop = 1
	}
}

namespace stdole
{
	using System.Runtime.InteropServices;
	using System;
	/// <summary>
	/// The picture type that command-bar buttons take for Picture and Mask; no member is called
	/// here, it is only handed on.
	/// </summary>
	[ComImport]
	[Guid("7BF80981-BF32-101A-8BBB-00AA00300CAB")]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IPictureDisp
	{
	}
}

/*
 * Early-bound view of an HTML text range that exposes only its plain text, read and written as a
 * BSTR.
 */
namespace mshtml
{
	using System.Runtime.InteropServices;
	using System;
	[ComImport]
	[Guid("3050F220-98B5-11CF-BB82-00AA00BDCE0B")]
	public interface IHTMLTxtRange
	{
		string text
		{
			[DispId(1004)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1004)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}
	}
}

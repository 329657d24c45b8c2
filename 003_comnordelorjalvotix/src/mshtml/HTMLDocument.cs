namespace mshtml
{
	using System.Runtime.InteropServices;
	using System;
	/// <summary>
	/// The HTML editor's document; only the selection is declared. Guid and DispIds as in MSHTML.
	/// </summary>
	[ComImport]
	[Guid("3050F55F-98B5-11CF-BB82-00AA00BDCE0B")]
	public interface HTMLDocument
	{
		IHTMLSelectionObject selection
		{
			[DispId(1017)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
	[ComImport]
	[Guid("3050F25A-98B5-11CF-BB82-00AA00BDCE0B")]
	public interface IHTMLSelectionObject
	{
		/// <summary>
		/// Returns the selected text as an IHTMLTxtRange; an empty selection gives a range at the
		/// caret.
		/// </summary>
		[DispId(1001)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		object createRange();
	}
}

/*
 * COM collection of authorized applications. Add takes an INetFwAuthorizedApplication, Remove
 * deletes the entry keyed by an executable path, and enumeration yields the entries.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
	[Guid("644EFD52-CCF9-486C-97A2-39F352570B30"), TypeIdentifier]
	[ComImport]
	public interface INetFwAuthorizedApplications : IEnumerable
	{
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Add([In] [MarshalAs(UnmanagedType.Interface)] INetFwAuthorizedApplication app);

		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Remove([In] [MarshalAs(UnmanagedType.BStr)] string imageFileName);

		/// <summary>
		/// DispId -4 is the COM new-enum member. The custom marshaler wraps the returned
		/// IEnumVARIANT as an IEnumerator so that foreach works.
		/// </summary>
		[DispId(-4)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
		IEnumerator GetEnumerator();
	}
}

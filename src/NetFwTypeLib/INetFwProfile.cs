/*
 * COM interop view of a firewall profile that exposes only its authorized-applications collection,
 * read through dispatch ID 10.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
	/// <summary>
	/// 防火墙配置文件，只暴露已授权的应用程序集合。
	/// </summary>
	[Guid("174A0DDA-E9F9-449D-993B-21AB667CA456"), TypeIdentifier]
	[ComImport]
	public interface INetFwProfile
	{
		[DispId(10)]
		INetFwAuthorizedApplications AuthorizedApplications
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}

/*
 * COM interop view of the Windows Firewall policy object that exposes only its current profile,
 * read through dispatch ID 1.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
	/// <summary>
	/// 防火墙策略，只暴露当前配置文件。
	/// </summary>
	[Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC"), TypeIdentifier]
	[ComImport]
	public interface INetFwPolicy
	{
		[DispId(1)]
		INetFwProfile CurrentProfile
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}

/*
 * Declares COM interop interfaces for reaching a firewall's settings. Access runs as a chain:
 * INetFwMgr.LocalPolicy gives an INetFwPolicy, its CurrentProfile gives an INetFwProfile, and that
 * profile exposes the enabled flag plus two collections whose items are INetFwOpenPort and
 * INetFwAuthorizedApplication objects. TypeIdentifier marks each interface for type equivalence,
 * so the GUID identifies the type rather than this assembly.
 */
namespace NetFwTypeLib
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("B5E64FFA-C2C5-444E-A301-FB5E00018050"), TypeIdentifier]
    public interface INetFwAuthorizedApplication
    {
        /// <summary>
        /// The name crosses the COM boundary as a BSTR in both directions.
        /// </summary>
        [DispId(1)]
        string Name { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }

    [ComImport, TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("644EFD52-CCF9-486C-97A2-39F352570B30")]
    public interface INetFwAuthorizedApplications : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard enumerator member; the custom marshaler wraps the returned COM
        /// enumerator as a .NET IEnumerator so foreach works. The new keyword replaces
        /// IEnumerable.GetEnumerator with this marshaled version.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
        new IEnumerator GetEnumerator();
    }

    [TypeIdentifier, ComImport, Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetFwMgr
    {
        [DispId(1)]
        INetFwPolicy LocalPolicy { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsDual), TypeIdentifier, Guid("E0483BA0-47FF-4D9C-A6D6-7741D0B195F7")]
    public interface INetFwOpenPort
    {
        /// <summary>
        /// The port is passed as a plain 32-bit integer, so setting it needs no marshaling
        /// attributes.
        /// </summary>
        [DispId(4)]
        int Port { get; [param: In] set; }
    }

    [ComImport, Guid("C0E9D7FA-E07E-430A-B19A-090CE82D92E2"), TypeIdentifier, InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface INetFwOpenPorts : IEnumerable
    {
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
        [DispId(-4)]
        new IEnumerator GetEnumerator();
    }

    [InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC"), ComImport, TypeIdentifier]
    public interface INetFwPolicy
    {
        [DispId(1)]
        INetFwProfile CurrentProfile { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    // Called through IDispatch by DispId: only some of the interface's members are declared here,
    // so their vtable slots would not match the real interface.
    [TypeIdentifier, Guid("174A0DDA-E9F9-449D-993B-21AB667CA456"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), ComImport]
    public interface INetFwProfile
    {
        /// <summary>
        /// Setting this writes straight through to the live profile.
        /// </summary>
        [DispId(2)]
        bool FirewallEnabled { get; [param: In] set; }
        [DispId(8)]
        INetFwOpenPorts GloballyOpenPorts { [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(10)]
        INetFwAuthorizedApplications AuthorizedApplications { [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}

// Replaces the COM interop assembly IWshRuntimeLibrary (Windows Script Host object model, wshom.ocx): the two
// interfaces BelriRel calls, declared as dispatch interfaces so that each call goes through IDispatch to the
// system's WScript.Shell object (CLSID 72C24DD5-D70A-438B-8A42-98424B88AFB8) and its shortcut objects.
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
    /// <summary>IWshShell3, the interface of the WScript.Shell object.</summary>
    [ComImport, Guid("41904400-BE18-11D3-A28B-00104BD35090"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface WshShell
    {
        /// <summary>Opens or creates the shortcut (.lnk) at the path; it is written by IWshShortcut.Save.</summary>
        [DispId(1002)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object CreateShortcut([MarshalAs(UnmanagedType.BStr)] string PathLink);
    }

    /// <summary>IWshShortcut, a shortcut file opened by WshShell.CreateShortcut.</summary>
    [ComImport, Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IWshShortcut
    {
        [DispId(1001)]
        string Description { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1005)]
        string TargetPath { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(1006)]
        int WindowStyle { get; set; }

        [DispId(1007)]
        string WorkingDirectory { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>Writes the shortcut file.</summary>
        [DispId(2001)]
        void Save();
    }
}

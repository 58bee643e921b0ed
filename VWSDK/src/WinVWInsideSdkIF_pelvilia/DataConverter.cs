using System;
using System.Runtime.InteropServices;
using System.Text;

namespace WinVWInsideSdkIF_pelvilia
{
  public static class DataConverter
  {
    /// <summary>
    /// Encodes a name as UTF-8 in a zero-filled buffer of VW_MAX_NAME_LENGTH (128) bytes, the
    /// size the native side reads. At most 127 bytes are kept, so the name always ends with a NUL.
    /// </summary>
    public static byte[] StringToUTF8Bytes(string str)
    {
      byte[] buffer = new byte[VW_CONST.VW_MAX_NAME_LENGTH];
      byte[] utf8 = Encoding.UTF8.GetBytes(str);
      Array.Copy(utf8, buffer, Math.Min(utf8.Length, VW_CONST.VW_MAX_NAME_LENGTH - 1));
      return buffer;
    }

    /// <summary>
    /// Reads a struct of the given type from the bytes starting at offset.
    /// </summary>
    public static object ParseBytesToStruct(byte[] data, int offset, Type type)
    {
      GCHandle handle = GCHandle.Alloc(data, GCHandleType.Pinned);
      try
      {
        return Marshal.PtrToStructure(IntPtr.Add(handle.AddrOfPinnedObject(), offset), type);
      }
      finally
      {
        handle.Free();
      }
    }
  }
}

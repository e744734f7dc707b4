/*
 * Expands short UUID strings into full Guids by inserting them into a fixed 128-bit base template.
 */
using System;
using static System.Net.Mime.MediaTypeNames;

namespace USB.Core
{
    public static class Extensions
    {
        const string IdFormat = "{0}{1}-0000-1000-8000-00805f9b34fb";
        public static void Write(this IUSBDevice device, string serviceUuid, string characteristicUuid, Byte[] data)
        {
        }

        public static Guid ToGuid(this string uuid)
        {
            // For example "180d" becomes "0000180d-0000-1000-8000-00805f9b34fb"; other lengths
            // pass unchanged and must already match the "d" format.
            if (uuid.Length == 4)
                uuid = String.Format(IdFormat, "0000", uuid);
            else if (uuid.Length == 8)
                uuid = String.Format(IdFormat, uuid, "");

            return Guid.ParseExact(uuid,"d");
        }
    }
}

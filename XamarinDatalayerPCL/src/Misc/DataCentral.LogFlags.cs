/*
 * Declares static fields shared by every part of the partial DataCentral class; the public ones
 * can be read or set from anywhere without an instance.
 */
using XamarinDatalayerPCL.DAO;
using XamarinDatalayerPCL.DBs;

namespace XamarinDatalayerPCL.Misc
{
    public partial class DataCentral
    {
        static int old_DPID = 0;
        static string logString = "";
        public static bool isLogAktiv = false;
        public static int accessLevel = 0;
        public static int appVariante = 0;
        static bool isPSI = false;
    }
}

/*
 * Lists the kinds of device documentation, numbered from 0 in declaration order.
 */
namespace XamarinDatalayerPCL.Enums
{
    /// <summary>
    /// Art einer Gerätedokumentation.
    /// </summary>
    public enum EnumDeviceDocumentation
    {
        /// <summary>
        /// None is 0, so an unset field of this type reads as None.
        /// </summary>
        None,
        Datasheet,
        Modbus,
        EthernetIP,
        Errorlist,
        Parameterlist,
        Manual,
        Links
    }
}

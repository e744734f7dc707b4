/*
 * Declares the event argument types passed when a device connects, a service is discovered or a
 * value is read, along with the connection-state enum and the interface a device implementation
 * exposes. Each argument type wraps the device instance so handlers can query it directly.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using XamarinDatalayerPCL;
using USB.Core.Events;

#nullable enable


namespace USB.Core.Events

{
    public class DeviceConnectionEventArgs : EventArgs
    {
        public USB.Core.IUSBDevice Device { get; set; }

        /// <summary>
        /// Not set by the constructor, so it stays null unless assigned afterwards.
        /// </summary>
        public string? ErrorMessage { get; set; }

        public DeviceConnectionEventArgs(IUSBDevice device)
        {
            Device = device;

            // Building these arguments has a side effect: it shows a short alert naming the
            // device, so an IMessage implementation must be registered with DependencyService.
            DependencyService.Get<XamarinDatalayerPCL.Interfaces.IMessage>().ShortAlert(device.Name + " connected");
        }
    }

    public class ServiceDiscoveredEventArgs : EventArgs
    {
        public USB.Core.IUSBDevice Service { get; }

        public ServiceDiscoveredEventArgs(USB.Core.IUSBDevice service)
        {
            Service = service;
        }
    }

    public class USBReadEventArgs : EventArgs
    {
        public USB.Core.IUSBDevice USBDevice { get; set; }



        public USBReadEventArgs(IUSBDevice usbDevice)
        {
            USBDevice = usbDevice;
        }

    }
}

namespace USB.Core

{
    public enum DeviceState
    {
        Disconnected,

        Connecting,

        Connected
    }

    public interface IUSBDevice
    {
        event System.EventHandler<USBReadEventArgs>? ValueUpdated;
        string Uuid { get; }

        Byte[]? Value { get; }    //read only

        string? StringValue { get; }    //read only

        Boolean CanRead { get; }

        Boolean CanUpdate { get; }

        Boolean CanWrite { get; }

        void Activity(object act);

        void Read();
        void Write(byte[] data);

        string Name { get; }

        DeviceState State { get; }

        Task Connect(uint BaudRate);

        void Disconnect();
    }
}

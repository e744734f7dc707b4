// Stand-in for the device on its USB adapter (a compressor or pump controller with its diagnosis interface): the
// IUSBDevice that the platform hands to the app. Its memory (diagnosis registers, parameters, event memory) is read from
// a plain text file, again whenever the file changes. Connected, it sends its diagnosis telegrams by itself, over and
// over, and answers each request of the data layer from that memory: parameter mode, live parameters, event memory and
// writes; a write changes the memory, an unknown number gets the error answer. Check characters come from the data
// layer's Helpers.
using System.Text;
using USB.Core;
using USB.Core.Events;
using XamarinDatalayerPCL.Misc;

namespace INTspector5.Device
{
    public sealed class StandInDevice : IUSBDevice
    {
        /// <summary>The device of the demo data ("22 A 481 P001"), beside this assembly.</summary>
        public static readonly string DefaultFile = Path.Combine(AppContext.BaseDirectory, "device.txt");

        // error answers (command FF): unknown number, value refused; end of a parameter list
        const int Unknown = 3000, Refused = 3001, EndOfList = 2003;

        sealed class Parameter
        {
            public int Id, Value, Min, Max;
            public char Access;     // w writable, r read only, h hidden (read singly, as the password, but not listed)
            public bool Writable => Access == 'w';
        }

        readonly string path;
        readonly object gate = new();
        SortedDictionary<int, string> registers;
        List<Parameter> parameters;
        List<(int Fault, int Hours)> events;
        char address;
        DateTime fileTime;
        Timer timer;
        Task answers = Task.CompletedTask;
        int nextRegister;
        bool sending = true;        // diagnosis telegrams on or off (command 17)
        bool parameterMode;         // from the start telegram (63) until leaving (69)
        int readCursor, writeCursor;

        public StandInDevice(string path = null)
        {
            this.path = Path.GetFullPath(path ?? DefaultFile);
            Name = "USB adapter (" + Path.GetFileName(this.path) + ")";
            Load();
        }

        #region IUSBDevice
        public event EventHandler<USBReadEventArgs> ValueUpdated;
        public string Uuid => path;
        public byte[] Value { get; private set; }
        public string StringValue => Value == null ? null : Encoding.ASCII.GetString(Value);
        public bool CanRead => true;
        public bool CanUpdate => true;
        public bool CanWrite => true;
        public string Name { get; }
        public DeviceState State { get; private set; }

        public void Activity(object act) { }

        public void Read() { }

        public Task Connect(uint baudRate)
        {
            lock (gate)
            {
                State = DeviceState.Connected;
                parameterMode = false;      // connected again, as after the station switched it on: diagnosis mode
                timer ??= new Timer(_ => SendNextRegister(), null, 0, 100);
            }
            return Task.CompletedTask;
        }

        public void Disconnect()
        {
            lock (gate)
            {
                State = DeviceState.Disconnected;
                timer?.Dispose();
                timer = null;
            }
        }

        // A request of the data layer: STX, text, check characters, CR.
        public void Write(byte[] data)
        {
            lock (gate)
            {
                if (State != DeviceState.Connected || data.Length < 12 || !Helpers.PrüfeCRC(data))
                    return;
                string kennung = ((char)data[1]).ToString();
                int command = (Helpers.Ascii2hex(data[2]) << 4) + Helpers.Ascii2hex(data[3]);
                int value1 = (int)Helpers.GetValue1(data, 4), value2 = (int)Helpers.GetValue1(data, 8);
                string answer = kennung + command.ToString("X2");
                Parameter parameter = parameters.Find(p => p.Id == value1);
                switch (command)
                {
                    case 0x63: // parameter mode: the start telegram (LRC), then its confirmation (CRC)
                    case 0x64:
                        parameterMode = true;
                        answer += "00000000";
                        Answer(answer + (data.Length == 15 ? Helpers.GetLRC(answer.Substring(1)) : Helpers.GetCRC(answer.Substring(1))));
                        return;
                    case 0x69: // leave parameter mode
                    case 0x3C: // data mode
                        parameterMode = false;
                        answer += "00000000";
                        break;
                    case 0x2D: // count of the readable parameters (all listed)
                    case 0x2F: // count of the writable parameters
                        readCursor = writeCursor = 0;
                        answer += Hex(Listed(command == 0x2F).Count, 0);
                        break;
                    case 0x2E: // next readable parameter
                        answer = NextParameter(answer, false, ref readCursor);
                        break;
                    case 0x30: // next writable parameter
                        answer = NextParameter(answer, true, ref writeCursor);
                        break;
                    case 0x33: // one parameter (live parameter)
                        answer = parameter == null ? Error(kennung, Unknown, value1) : answer + Hex(parameter.Id, parameter.Value, parameter.Min, parameter.Max);
                        break;
                    case 0x32: // write
                    case 0x36: // write with limits
                        if (parameter == null)
                            answer = Error(kennung, Unknown, value1);
                        else if (!parameter.Writable || value2 < parameter.Min || value2 > parameter.Max)
                            answer = Error(kennung, Refused, value1);
                        else
                        {
                            parameter.Value = value2;
                            answer += Hex(value1, value2);
                        }
                        break;
                    case 0x17: // diagnosis telegrams off (0) or on (1)
                        sending = value1 == 1;
                        answer += Hex(value1);
                        break;
                    case 0x2B: // event memory: area 0 the overview, area 1 the event value2
                        if (value1 == 0)
                            answer += Hex(events.Count, events.Count, 0, 0);
                        else
                        {
                            var entry = value2 < events.Count ? events[value2] : default;
                            answer += Hex(value2, 0, entry.Fault, entry.Hours, 0, events.Count);
                        }
                        break;
                    default:
                        answer = Error(kennung, Unknown, value1);
                        break;
                }
                Answer(answer + Helpers.GetCRC(answer.Substring(1)));
            }
        }
        #endregion

        #region Telegrams
        List<Parameter> Listed(bool writableOnly) => parameters.Where(p => p.Access != 'h' && (p.Writable || !writableOnly)).ToList();

        string NextParameter(string answer, bool writableOnly, ref int cursor)
        {
            var list = Listed(writableOnly);
            if (cursor >= list.Count)
                return answer.Substring(0, 1) + "FF" + Hex(EndOfList, 0);
            var parameter = list[cursor++];
            return answer + Hex(parameter.Id, parameter.Value, parameter.Min, parameter.Max);
        }

        static string Error(string kennung, int code, int id) => kennung + "FF" + Hex(code, 0, id);

        static string Hex(params int[] values) => string.Concat(values.Select(v => Helpers.Long2string(v)));

        // The diagnosis telegrams, one register after the other: address, register, two values, LRC.
        void SendNextRegister()
        {
            lock (gate)
            {
                if (State != DeviceState.Connected || !sending || parameterMode)
                    return;
                if (nextRegister == 0)
                    Reload();
                var register = registers.ElementAt(nextRegister);
                nextRegister = (nextRegister + 1) % registers.Count;
                string telegramm = address + register.Key.ToString("X2") + register.Value;
                Send(telegramm + Helpers.GetLRC(telegramm.Substring(1)));
            }
        }

        // The answer follows the request on the device's own line, as the hardware's does, in the order of the requests.
        void Answer(string telegramm)
        {
            answers = answers.ContinueWith(_ =>
            {
                lock (gate)
                    Send(telegramm);
            });
        }

        void Send(string telegramm)
        {
            Value = Encoding.ASCII.GetBytes("\u0002" + telegramm + "\r");
            ValueUpdated?.Invoke(this, new USBReadEventArgs(this));
        }
        #endregion

        #region Memory
        // Reads the file again when it has changed; a file being written is read at the next round.
        void Reload()
        {
            try
            {
                if (File.GetLastWriteTimeUtc(path) != fileTime)
                    Load();
            }
            catch (Exception ex) when (ex is IOException || ex is FormatException || ex is IndexOutOfRangeException)
            {
            }
        }

        void Load()
        {
            var time = File.GetLastWriteTimeUtc(path);
            var newRegisters = new SortedDictionary<int, string>();
            var newParameters = new List<Parameter>();
            var newEvents = new List<(int, int)>();
            char newAddress = '1';
            foreach (string line in File.ReadAllLines(path))
            {
                string[] f = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (f.Length == 0)
                    continue;
                switch (f[0])
                {
                    case "address":
                        newAddress = f[1][0];
                        break;
                    case "register":
                        newRegisters[int.Parse(f[1])] = (f[2] + f[3]).ToUpperInvariant();
                        break;
                    case "parameter":
                        newParameters.Add(new Parameter { Id = int.Parse(f[1]), Value = int.Parse(f[2]), Min = int.Parse(f[3]), Max = int.Parse(f[4]), Access = f[5][0] });
                        break;
                    case "event":
                        newEvents.Add((int.Parse(f[1]), int.Parse(f[2])));
                        break;
                    default:
                        throw new FormatException(path + ": " + line);
                }
            }
            (registers, parameters, events, address, fileTime) = (newRegisters, newParameters, newEvents, newAddress, time);
        }
        #endregion
    }
}

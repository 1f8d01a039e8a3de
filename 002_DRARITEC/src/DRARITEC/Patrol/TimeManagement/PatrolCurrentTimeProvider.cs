/*
 * Keeps a clock corrected against an NTP server: CurrentTimeUtc is device UTC plus a stored offset
 * in whole seconds. Initialize loads the offset from PlayerPrefs and starts a background query,
 * and ListenApplication restarts that query each time the app regains focus. The worker thread
 * does not write the offset directly: the TimeOffset setter queues the change, and OnUpdate,
 * hooked to the app update event, applies the queue, saves the value and raises OnOffsetChange
 * there. Until ListenApplication has been called, queued offsets are never applied and the loaded
 * value stays in use.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.TimeManagement
{
    public class PatrolCurrentTimeProvider : IInitializable, ICurrentTimeProvider
    {
        public event Action<long> OnOffsetChange = delegate { };
        public DateTime CurrentTimeUtc
        {
            // Reads the offset through the locked getter, so a freshly measured offset only shows
            // up here after the next OnUpdate.
            get { return DateTime.UtcNow.AddSeconds(TimeOffset); }
        }

        private const string _timeOffsetKey = "PatrolTimeOffset";

        /// <summary>
        /// Seconds to add to device UTC; positive when the server clock is ahead.
        /// </summary>
        private long _timeOffset = 0;

        private AppListener _appListener;
        private readonly object _locker = new object();
        private Thread _timeConnectionThread = null;

        private const string ntpServer = "time.windows.com";

        /// <summary>
        /// Offset updates waiting to run on the update callback, guarded by _locker.
        /// </summary>
        private readonly List<Action> _mustBeInvoked = new List<Action>();

        private long TimeOffset
        {
            get
            {
                lock (_locker)
                {
                    return _timeOffset;
                }
            }
            set
            {
                lock (_locker)
                {
                    // The closure compares against _timeOffset when it runs, not when it is
                    // queued, so several queued values apply in order, each against the one
                    // before.
                    _mustBeInvoked.Add(() =>
                    {
                        var callback = Math.Abs(_timeOffset - value) > 60;
                        // Fires only when a previous nonzero offset moves by more than 60 seconds:
                        // going from 100 to 250 reports 150, while going from 0 to any value
                        // reports nothing.
                        if (_timeOffset != 0 && callback)
                        {
                            OnOffsetChange.Invoke(Math.Abs(_timeOffset - value));
                        }

                        PlayerPrefs.SetString(_timeOffsetKey, value.ToString());
                        _timeOffset = value;
                    });
                }
            }
        }

        public void Initialize()
        {
            if (!PlayerPrefs.HasKey(_timeOffsetKey))
            {
                PlayerPrefs.SetString(_timeOffsetKey, "0");
            }

            // Throws if the saved string is not a valid long.
            _timeOffset = long.Parse(PlayerPrefs.GetString(_timeOffsetKey));
            CheckServerTime();
        }

        public void ListenApplication(AppListener appListener)
        {
            _appListener = appListener;
            _appListener.OnApplicationFocusEvent += focus =>
            {
                if (focus)
                {
                    CheckServerTime();
                }
            };
            _appListener.OnApplicationUpdate += OnUpdate;
        }

        public void CheckServerTime()
        {
            lock (_locker)
            {
                // A query that is still retrying is aborted, so only one worker runs at a time.
                if (_timeConnectionThread != null)
                {
                    _timeConnectionThread.Abort();
                }
                
                _timeConnectionThread = new Thread(СheckServerTimeInternal);
                _timeConnectionThread.Start();
            }
        }

        private void СheckServerTimeInternal()
        {
            var ntpData = new byte[48];
            // Marks the 48-byte buffer as an NTP client request; the reply overwrites the same
            // buffer.
            ntpData[0] = 0x1B;

            var timeReceived = false;
            while (!timeReceived)
            {
                try
                {
                    IPAddress[] addresses = Dns.GetHostEntry(ntpServer).AddressList;
                    // Takes the first resolved address and sends over IPv4 UDP to port 123; the
                    // receive waits at most 3 seconds.
                    var ipEndPoint = new IPEndPoint(addresses[0], 123);

                    using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                    {
                        socket.Connect(ipEndPoint);
                        socket.ReceiveTimeout = 3000;
                        socket.Send(ntpData);
                        socket.Receive(ntpData);
                        socket.Close();
                    }

                    // Bytes 40 to 47 hold the server's transmit timestamp: seconds since 1900,
                    // then a 32-bit fraction, both big-endian, hence the swap.
                    var intPart = (ulong) BitConverter.ToUInt32(ntpData, 40);
                    var fractPart = (ulong) BitConverter.ToUInt32(ntpData, 44);

                    intPart = SwapEndianness(intPart);
                    fractPart = SwapEndianness(fractPart);

                    // The fraction is scaled by 1000/2^32, so a fraction of 0x80000000 adds 500
                    // ms.
                    var milliseconds = intPart * 1000 + fractPart * 1000 / 0x100000000L;
                    var utcTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc))
                        .AddMilliseconds((long) milliseconds);

                    // The cast drops the fractional part, so the offset has whole-second
                    // precision.
                    TimeOffset = (long) (utcTime - DateTime.UtcNow).TotalSeconds;
                    timeReceived = true;
                }
                catch (Exception)
                {
                    // Any failure, such as DNS or a timeout, waits a minute and retries; the loop
                    // only ends once a reply is parsed.
                    Thread.Sleep(60000);
                }
            }
        }

        private uint SwapEndianness(ulong x)
        {
            // Reverses the order of the low four bytes, so 0x11223344 becomes 0x44332211; any
            // higher bits are dropped.
            return (uint) (((x & 0x000000ff) << 24) + ((x & 0x0000ff00) << 8) + ((x & 0x00ff0000) >> 8) + ((x & 0xff000000) >> 24));
        }

        private void OnUpdate()
        {
            lock (_locker)
            {
                // Runs under the lock, so OnOffsetChange handlers execute while _locker is held.
                foreach (var action in _mustBeInvoked)
                {
                    action();
                }
                _mustBeInvoked.Clear();
            }
        }
    }
}

/*
 * Sends one request to a TCP server and receives one reply, each framed as a 4-byte length
 * followed by the serialized body. Execute runs as a coroutine on ClientMain and does the blocking
 * socket work on a background thread. It polls that thread's completion flag every 0.1 s for up to
 * 30 s, then deserializes the reply on the main thread and calls Finish, which sets the status
 * properties and notifies subscribers. The thread and the coroutine share the fields
 * _taskThreadComplete, _threadSuccess, _threadErrorMessage and _serializedResponce. Start runs at
 * once, while Retry resets the status and runs again after a delay.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using DRARITEC.GameNetwork;
using UnityEngine;

namespace DRARITEC.GameServer.Client
{
    class NetworkTask : INetworkTask
    {
        private readonly string _ip;
        private readonly int _port;

        private readonly IMessageToBsonConvertable _requestMessage;
        /// <summary>
        /// Finish casts this to Message for Result, so Result is null until a reply has been
        /// deserialized.
        /// </summary>
        protected IMessageToBsonConvertable Responce;

        private Action<INetworkTask> _eventFinished;
    
        private bool _taskThreadComplete;
        private bool _threadSuccess;
        private string _threadErrorMessage;

        private byte[] _serializedRequest;
        private byte[] _serializedResponce = new byte[] {};

        private IPackageConverter _converter = new PackageConverter();

        public NetworkTask(string ip, int port, IMessageToBsonConvertable requestMessage)
        {   
            _port = port;
            _ip = ip;
            _requestMessage = requestMessage;
        }

        public bool Finished { get; private set; }

        public bool Success { get; private set; }

        public string ErrorMessage { get; private set; }

        public Message Result { get; private set; }

        public void Retry()
        {
            // The default retry waits 30 seconds before it reconnects.
            Retry(30f);
        }

        public void Retry(float timeout)
        {
            // Finished reads false while the retry is pending. Subscribers stay attached, so they
            // are notified again by the next Finish.
            Finished = false;
            Success = false;
            ErrorMessage = null;
            ClientMain.Instance.StartCoroutine(Execute(timeout));
        }

        public INetworkTask Subscribe(Action<INetworkTask> callback)
        {
            _eventFinished += callback;
            if (Finished)
            {
                callback(this);
            }
            return this;
        }

        public INetworkTask Start()
        {
            // Execute is called with a timeout of 0, so the first attempt starts without waiting.
            ClientMain.Instance.StartCoroutine(Execute());
            return this;
        }

        protected virtual IEnumerator Execute(float timeout = 0f)
        {
            if (timeout > 0)
            {
                yield return new WaitForSeconds(timeout);
            }

            _taskThreadComplete = false;
            _threadSuccess = false;
            Thread asyncReuqest = new Thread(AsyncRequest);
            asyncReuqest.Start();

            const float netTimeOut = 30f;
            const float checkFreq = 0.1f;
            // The 30 s budget is spent in 0.1 s steps, about 300 polls, which keeps the main
            // thread free while the socket thread blocks.
            var timeSpent = netTimeOut;
            while (!_taskThreadComplete && timeSpent > 0 )
            {
                timeSpent -= checkFreq;
                yield return new WaitForSeconds(checkFreq);
            }

            if (asyncReuqest.IsAlive) {
                asyncReuqest.Abort();
            }

            // If the wait timed out first, _threadSuccess is still false, so the failure path
            // reports whatever _threadErrorMessage holds.
            if (_threadSuccess )
            {
                try
                {
                    Responce = _converter.ConvertToPackageFromBytes(_serializedResponce);
                    // A reply whose ErrorString is non-empty counts as a failure even though it
                    // arrived. A null ErrorString also differs from string.Empty and takes this
                    // branch.
                    if (string.Empty != Responce.ErrorString)
                    {
                        Finish(false, Responce.ErrorString);
                    }
                    else
                    {
                        Finish(true, null);
                    }
                }
                catch (Exception e)
                {
                    // An exception from deserialization, or from reading ErrorString, becomes a
                    // failure with its message.
                    Finish(false, "Cant deserialize responce : " + e.Message);
                }
            }
            else
            {
                Finish(false, _threadErrorMessage);
            }
        }

        protected virtual void Finish(bool success, string errorMessage)
        {
            Finished = true;
            Success = success;
            ErrorMessage = errorMessage;
            Result = (Message)Responce; 
            FireEventFinished();
        }

        protected virtual void FireEventFinished()
        {
            if (_eventFinished != null)
            {
                _eventFinished(this);
            }
        }

        /// <summary>
        /// Runs on the background thread and touches no Unity API. Its only outputs are the shared
        /// fields, and _taskThreadComplete is written last.
        /// </summary>
        private void AsyncRequest()
        {
            TcpClient client = null;
            try
            {
                client = new TcpClient();
                var rep = new IPEndPoint(IPAddress.Parse(_ip), _port);

                client.Connect(rep);

                var stream = client.GetStream();

                _serializedRequest = _converter.ConvertToBytes(_requestMessage);
                // BitConverter uses host byte order, so the 4-byte prefix has the local machine's
                // endianness.
                var size = BitConverter.GetBytes(_serializedRequest.Length);
                stream.Write(size, 0, 4);
                stream.Write(_serializedRequest, 0, _serializedRequest.Length);
                stream.Flush();
            
                var packageSize = new byte[4];
                var headerRead = 0;
                // Read may return fewer bytes than asked for, so the loop continues until all 4
                // arrive. A return of 0 means the peer closed the connection.
                while (headerRead < 4)
                {
                    var headerPart = stream.Read(packageSize, headerRead, 4 - headerRead);
                    if (headerPart == 0)
                    {
                        throw new System.Exception("connection closed before responce length was received");
                    }
                    headerRead += headerPart;
                }
                int responceContentSize = BitConverter.ToInt32(packageSize, 0);

                // Accepts body sizes from 1 to 4,194,304 bytes. This also stops a negative or zero
                // prefix from sizing the buffer.
                if (responceContentSize > 4*1024*1024  || responceContentSize <= 0)
                {
                    throw new System.Exception("responce content lenght > 4mb or wrong value, equals " + responceContentSize);
                }

                var dataread = new byte[responceContentSize];
                var responcelength = responceContentSize;
                int timeSpentOnDataTransfer = 0;
                int maxWaitTime = 60*1000;
                // The loop leaves only when Read returns 0 and nothing remains. For a 10-byte
                // body, a read of 10 brings the remainder to 0, and the next Read with count 0
                // returns 0 and breaks the loop.
                while (true)
                {
                    // Only reads that return 0 with bytes still missing add 100 ms here, so about
                    // 600 such waits reach the 60 s limit.
                    if (timeSpentOnDataTransfer > maxWaitTime)
                    {
                        throw new TimeoutException("Server sends data too slow, timeout reached");
                    }
                    var read = stream.Read(dataread, responceContentSize - responcelength, responcelength);
                    responcelength -= read;
                    if (read == 0)
                    {
                        if (responcelength == 0)
                        {
                            break;
                        }
                        timeSpentOnDataTransfer += 100;
                        Thread.Sleep(100);
                    }
                }

                // The buffer is handed over only after the whole body has been read.
                _serializedResponce = dataread;
                _threadSuccess = true;
            }
            catch (System.Exception e)
            {
                _threadErrorMessage = e.Message;
                _threadSuccess = false;
            }
            finally
            {
                // The client is closed on success and on failure alike.
                if (client != null)
                {
                    client.Close();
                }
            }

            // Also reached after an exception, because the catch block handles it, so the polling
            // coroutine does not wait out the full 30 s.
            _taskThreadComplete = true;
        }
    }
}

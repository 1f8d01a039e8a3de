/*
 * Sends one package to the server as BSON over a fresh TCP connection and reads one reply,
 * blocking the calling thread. Start connects, writes, reads, acknowledges a successful reply and
 * disconnects in its finally block. Every failure leaves Start as a TaskExecuteException.
 */
using System;
using System.Net.Sockets;
using Model.ServerModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace DRARITEC.Patrol.Server
{
	public class AsyncNetworkTask
	{
		private readonly Model.ServerModel.Package _package;

		private NetworkStream _stream;
		private TcpClient _client;
		private TaskSettings _taskSettings;
		private JsonSerializer _serializer;

		public AsyncNetworkTask(Model.ServerModel.Package package)
		{
			_package = package;
		}

		public PackageType Type
		{
			get { return _package.PackageType; }
		}

		public Model.ServerModel.Package Start(string ip, int port, TaskSettings taskSettings = null)
		{
			try
			{
				ApplySettings(taskSettings);
				_client = new TcpClient();
				IAsyncResult ar = _client.BeginConnect(ip, port, null, null);
				// With default settings the connect wait is 3 seconds, and a timed-out attempt
				// throws before EndConnect.
				bool success = ar.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(_taskSettings.TimeoutInSeconds));
				if (!success)
				{
					throw new TaskExecuteException("Timeout");
				}

				_client.EndConnect(ar);

				_stream = _client.GetStream();
				var writer = new BsonWriter(_stream);
				_serializer = new JsonSerializer
					{
						TypeNameHandling = TypeNameHandling.None
					};
				_serializer.Serialize(writer, _package);

				var reader = new BsonReader(_stream);
				var response = _serializer.Deserialize<Model.ServerModel.Package>(reader);

				// Succed is acknowledged with a Succed package; any other reply type is raised as
				// a failure, but for a sign-in, whose refusal the caller answers by registering again.
				if (response.PackageType == PackageType.Succed)
				{
					writer = new BsonWriter(_stream);
					_serializer.Serialize(writer, new Model.ServerModel.Package {PackageType = PackageType.Succed});
					Debug.Log("Task Succed: Package type " + _package.PackageType);
					return response;
				}
				if (_package.PackageType == PackageType.UserAuthentication)
				{
					return response;
				}

				throw new TaskExecuteException("Package not succeded");
			}
			catch (Exception e)
			{
				// This also catches the TaskExecuteExceptions thrown above, so callers get one
				// whose message is the full text of the inner exception.
				throw new TaskExecuteException(e.ToString());
			}
			finally
			{
				Debug.Log("Finaly");
				Disconnect();
			}
		}

		private void ApplySettings(TaskSettings settings)
		{
			// A null argument falls back to the default settings.
			_taskSettings = settings ?? new TaskSettings();
		}

		/// <summary>
		/// Sends a Close package, then closes the stream and the client. When connecting failed,
		/// the stream and serializer are still null, and the resulting exception is only logged.
		/// </summary>
		public void Disconnect()
		{
			try
			{
				var writer = new BsonWriter(_stream);
				_serializer.Serialize(writer, new Model.ServerModel.Package
				{
					PackageType = PackageType.Close
				});
						
				_stream.Close();
				_client.Close();
			}
			catch (Exception e)
			{
				Debug.LogWarning(e);
			}
		}
	}
}

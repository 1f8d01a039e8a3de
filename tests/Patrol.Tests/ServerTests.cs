using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Server;
using DRARITEC.Patrol.Trade;
using Patrol.Host;
using Xunit;

namespace Patrol.Tests
{
	[Collection("Game")]
	public class ServerTests
	{
		// TaskManager's timings: the check reports 10 s after it starts, a registration goes out 10 s
		// after that, and the session is saved 10 s after a successful authentication.

		[Fact]
		public void FreshPlayerIsRegisteredAndTheNextStartAuthenticatesWithTheSavedId()
		{
			using (var game = new Game(1))
			{
				int usersBefore = GameServerStandIn.UserCount;
				Game.WaitFor(() => GameServerStandIn.FindUser(SharedState.UserId) != null
					&& GameServerStandIn.FindUser(SharedState.UserId).LastSessionTime != default(DateTime), 40);
				string id = SharedState.UserId;
				GameServerStandIn.UserRecord user = GameServerStandIn.FindUser(id);
				DateTime firstSession = user.LastSessionTime;
				Assert.Equal(usersBefore + 1, GameServerStandIn.UserCount);

				GameStart.Quit();
				GameStart.Boot(game.DataPath);
				// The server's records are read back from its file at the next start.
				Game.WaitFor(() => GameServerStandIn.FindUser(id).LastSessionTime > firstSession, 15);
				Assert.Equal(id, SharedState.UserId);
				Assert.Equal(usersBefore + 1, GameServerStandIn.UserCount);

				// Once authenticated, a currency change is mirrored to the server.
				var currency = game.Resolve<CurrencyModel>();
				currency.GainCurrency(5, CurrencyType.Soft);
				int soft = currency.GetCurrentCurrency(CurrencyType.Soft);
				Game.WaitFor(() => GameServerStandIn.FindUser(id).Currency != null && GameServerStandIn.FindUser(id).Currency.Soft == soft, 3);
				Assert.Equal(currency.GetCurrentCurrency(CurrencyType.Hard), GameServerStandIn.FindUser(id).Currency.Hard);
			}
		}

		[Fact]
		public void RegistrationThatFindsNoServerIsRetriedUntilOneAnswers()
		{
			using (var game = new Game(1))
			using (var nobody = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
			{
				// The game's address setting is pointed at a port that is taken but not listened at.
				nobody.Bind(new IPEndPoint(IPAddress.Loopback, 0));
				FieldInfo port = typeof(TaskManager).GetField("_port", BindingFlags.NonPublic | BindingFlags.Instance);
				int serverPort = (int)port.GetValue(TaskManager.TaskManagerInstance);
				port.SetValue(TaskManager.TaskManagerInstance, ((IPEndPoint)nobody.LocalEndPoint).Port);
				GameStart.Wait(21);
				Assert.True(string.IsNullOrEmpty(SharedState.UserId));

				port.SetValue(TaskManager.TaskManagerInstance, serverPort);
				Game.WaitFor(() => GameServerStandIn.FindUser(SharedState.UserId) != null, 25);
			}
		}
	}
}

using System.IO;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using Patrol.Host;
using UnityEngine;
using Xunit;

namespace Patrol.Tests
{
	/// <summary>
	/// What the world shows and moves: the heroine and her plants, the unlock and upgrade screens,
	/// the attic's lighting and camera, traffic and the characters' animation events.
	/// </summary>
	[Collection("Game")]
	public class WorldViewTests
	{
		[Fact]
		public void ArrivingInTheAtticAppliesItsLighting()
		{
			using (var game = new Game())
			{
				TextWriter console = EngineHost.Log;
				var log = new StringWriter();
				EngineHost.Log = log;
				game.Resolve<ISceneManager>().LoadScene(Teleport.TELEPORT_ATTIC);
				GameStart.Wait(2);
				EngineHost.Log = console;

				Assert.DoesNotContain("Can't find settings", log.ToString());
				Assert.Equal(new Color(0.3f, 0.25f, 0.2f, 1), game.Resolve<Camera>().backgroundColor);
			}
		}
	}
}

/*
 * PlayMaker action base whose Awake fills its [Dependency] members through the scene object
 * builder.
 */
using HutongGames.PlayMaker;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.Patrol.PlayMakerExtensions
{
	public class DependencyStateAction : FsmStateAction
	{
		public override void Awake()
		{
			base.Awake();
			SceneObject.Builder.BuildUp(this);
		}
	}
}

// Stand-in for PlayMaker: the component that runs one FSM on its GameObject.
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Starts its FSM before its first frame and drives the active state's actions from Update and
/// LateUpdate. When destroyed it leaves the active state, so its actions get OnExit.
/// </summary>
public class PlayMakerFSM : MonoBehaviour
{
	[SerializeField]
	private Fsm fsm;

	[SerializeField]
	private FsmTemplate fsmTemplate;

	public Fsm Fsm
	{
		get
		{
			Initialize();
			return fsm;
		}
	}

	public FsmVariables FsmVariables
	{
		get { return Fsm.Variables; }
	}

	/// <summary>
	/// Replaces the FSM with a new one made from the template's definition; it starts when the
	/// component next starts or updates.
	/// </summary>
	public void SetFsmTemplate(FsmTemplate template)
	{
		if (OwnsFsm())
		{
			fsm.Stop();
		}
		fsmTemplate = template;
		fsm = new Fsm(template != null ? template.fsm : null);
		fsm.Init(this);
	}

	/// <summary>
	/// The definition given in the prefab (a template or an fsm of its own) is copied, so that
	/// copies of this component never share live states.
	/// </summary>
	private void Initialize()
	{
		if (OwnsFsm())
		{
			return;
		}
		fsm = new Fsm(fsmTemplate != null ? fsmTemplate.fsm : fsm);
		fsm.Init(this);
	}

	private bool OwnsFsm()
	{
		return fsm != null && ReferenceEquals(fsm.Owner, this);
	}

	private void Awake()
	{
		Initialize();
	}

	private void Start()
	{
		if (enabled)
		{
			Fsm.Start();
		}
	}

	private void Update()
	{
		Fsm.Start();
		fsm.Update();
	}

	private void LateUpdate()
	{
		Fsm.LateUpdate();
	}

	private void OnDestroy()
	{
		if (OwnsFsm())
		{
			fsm.Stop();
		}
	}
}

// Stand-in for PlayMaker (HutongGames.PlayMaker), the Unity state machine host that can't be had
// here: the attributes the actions carry, with no behaviour, the variables they read and write, and
// a small state machine that enters states, ticks their actions one frame at a time and follows
// the events they send.
using System;
using System.Collections.Generic;
using System.Linq;

namespace HutongGames.PlayMaker
{
	public class ActionCategoryAttribute : Attribute
	{
		public ActionCategoryAttribute(string category) { }
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string text) { }
	}

	public class ActionSectionAttribute : Attribute
	{
		public ActionSectionAttribute(string section) { }
	}

	public class RequiredFieldAttribute : Attribute
	{
	}

	public enum UIHint
	{
		Description,
		Variable
	}

	public class UIHintAttribute : Attribute
	{
		public UIHintAttribute(UIHint hint) { }
	}

	public class FsmEvent
	{
		public static readonly FsmEvent Finished = new FsmEvent("FINISHED");
		public readonly string Name;

		public FsmEvent(string name)
		{
			Name = name;
		}
	}

	public class FsmString
	{
		public string Value;

		public static implicit operator FsmString(string value)
		{
			return new FsmString { Value = value };
		}
	}

	public class FsmInt
	{
		public int Value;

		public static implicit operator FsmInt(int value)
		{
			return new FsmInt { Value = value };
		}
	}

	public class FsmBool
	{
		public bool Value;
	}

	public class FsmFloat
	{
		public float Value;
	}

	public class FsmTexture
	{
		public UnityEngine.Texture Value;
	}

	public abstract class FsmStateAction
	{
		public Fsm Fsm;
		public bool Finished;

		public virtual void OnEnter() { }

		public virtual void OnUpdate() { }

		public void Finish()
		{
			Finished = true;
		}
	}

	/// <summary>
	/// A state: its actions, and the state that each event's name leads to.
	/// </summary>
	public class FsmState
	{
		public readonly string Name;
		public readonly FsmStateAction[] Actions;
		public readonly Dictionary<string, string> Transitions = new Dictionary<string, string>();

		public FsmState(string name, params FsmStateAction[] actions)
		{
			Name = name;
			Actions = actions;
		}
	}

	/// <summary>
	/// Events sent by an action are queued and handled once its call returns: the first with a
	/// transition in the active state moves the machine, the rest of that batch are dropped. When
	/// every action of the state has finished, its FINISHED transition is taken.
	/// </summary>
	public class Fsm
	{
		public FsmState ActiveState;
		readonly Dictionary<string, FsmState> states;
		readonly List<FsmEvent> queue = new List<FsmEvent>();

		public Fsm(params FsmState[] states)
		{
			this.states = states.ToDictionary(s => s.Name);
		}

		public void Start(string state)
		{
			Enter(states[state]);
		}

		/// <summary>
		/// One frame: OnUpdate of each unfinished action of the active state.
		/// </summary>
		public void Update()
		{
			foreach (var action in ActiveState.Actions.Where(a => !a.Finished))
			{
				action.OnUpdate();
				if (Handle()) return;
			}
			TakeFinished();
		}

		public void Event(FsmEvent fsmEvent)
		{
			if (fsmEvent != null) queue.Add(fsmEvent);
		}

		void Enter(FsmState state)
		{
			ActiveState = state;
			foreach (var action in state.Actions)
			{
				action.Fsm = this;
				action.Finished = false;
			}
			foreach (var action in state.Actions)
			{
				action.OnEnter();
				if (Handle()) return;
			}
			TakeFinished();
		}

		bool Handle()
		{
			var batch = queue.ToList();
			queue.Clear();
			foreach (var fsmEvent in batch)
			{
				if (ActiveState.Transitions.TryGetValue(fsmEvent.Name, out var next))
				{
					Console.WriteLine(ActiveState.Name + " --" + fsmEvent.Name + "--> " + next);
					Enter(states[next]);
					return true;
				}
			}
			return false;
		}

		void TakeFinished()
		{
			if (ActiveState.Actions.All(a => a.Finished))
			{
				Event(FsmEvent.Finished);
				Handle();
			}
		}
	}
}

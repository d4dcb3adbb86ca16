/*
 * Generic state machines that move an entity through states, each with Init, Enter, Update,
 * FixedUpdate and Exit calls. AFSM keeps the current and previous state. On each change it raises
 * StateChange, then calls Exit on the old state and Enter on the new one. AMFSM adds a registry of
 * states grouped by string ID and a ChangeTo by name that lets the current state refuse the
 * transition. Subclasses decide through PickState which registered state an ID stands for.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IFSMState<T> {
	void Init (T entity);
	void Enter (T entity);
	void Update (T entity);
	void FixedUpdate (T entity);
	void Exit (T entity);
}

public interface IMFSMState<T> : IFSMState<T> {
	string StateID { get; }
	bool PermitsTransitionTo (ref T entity, IMFSMState<T> target);
}

public class FSMStateChangeEventArgs<StateType> : EventArgs {
	public StateType current, next;
	public FSMStateChangeEventArgs (StateType c, StateType n) { current = c; next = n; }
}

public abstract class AFSM<EntityType, StateType> where StateType : IFSMState<EntityType> {
	
	public event EventHandler StateChange;
	protected void NotifyListeners (FSMStateChangeEventArgs<IFSMState<EntityType>> e) {
		if(StateChange != null)
			StateChange(this, e);
	}
	
	public IFSMState<EntityType> Previous { get { return previous; } }
	public IFSMState<EntityType> Current { get { return current; } }
	
	protected EntityType entity;
	
	protected IFSMState<EntityType> previous;
	protected IFSMState<EntityType> current;
	
	public virtual void Init (EntityType entity, IFSMState<EntityType> initial) 
	{ 
		this.entity = entity;
		
		this.previous = null;
		this.current = null;
		
		ChangeTo(initial);
	}
	
	public virtual void ChangeTo (IFSMState<EntityType> next)
	{ 
		// Changing to the state already current does nothing: no event is raised and previous is
		// left as it was.
		if(current==next)
			return;
		
		// Listeners run before Exit, so during the event Current still returns the outgoing state.
		NotifyListeners(new FSMStateChangeEventArgs<IFSMState<EntityType>>(current, next));
		previous = current;
		if(current != null)
			current.Exit(entity);
		current = next;
		if(current != null)
			current.Enter(entity);
	}
}
public abstract class AMFSM<EntityType, StateType> : AFSM<EntityType, StateType> where StateType : IMFSMState<EntityType> {
	
	protected Dictionary<string, List<StateType>> states = new Dictionary<string, List<StateType>>();
	
	public void AddState ( StateType s ) { 
		// Several states may share one ID; each is appended to that ID's list. Init gets the
		// stored entity, which is still the default value if AFSM.Init has not run yet.
		if(!states.ContainsKey(s.StateID)) states.Add(s.StateID, new List<StateType>() );
		states[s.StateID].Add(s);
		s.Init(entity);
	}
	
	public void AddStates ( IEnumerable<StateType> ss ) { foreach(StateType s in ss) AddState(s); }
	
	public void ChangeTo (string nextState)
	{
		StateType ns = PickState(nextState);
		// With no current state the first change is unconditional. After that the current state
		// can veto a change, and a vetoed change is dropped silently.
		if(Current == null) {
			base.ChangeTo(ns);
		} else if((Current as IMFSMState<EntityType>).PermitsTransitionTo(ref entity, ns)) {
			base.ChangeTo(ns);
		}
	}
	
	public abstract StateType PickState (string stateID);
}

/*
 * Owner and machine are set on each registered state, so a state can switch through its own
 * ChangeState, which forwards to the machine. A switch runs the old state's Exit, records the
 * previous state and the enter time, runs the new state's Enter, then raises OnStateChange with
 * the old and new states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// State machine component: CreateFSM adds it to the owner's GameObject, AddFSMState registers the
/// owner's states, ChangeState exits the current state and enters the next, and the current state is
/// updated every frame while the component is enabled.
/// </summary>
public class FSM : MonoBehaviour
{
    public delegate void ChangeStateHandler(FSMState _oldState, FSMState _newState);

    /// <summary>
    /// Raised after the new state's Enter; the old state is null on the first change, and the new
    /// state is null when the machine is cleared.
    /// </summary>
    public event ChangeStateHandler OnStateChange;

    private MonoBehaviour owner;
    /// <summary>
    /// Keeps registration order; nulls and duplicates are never added.
    /// </summary>
    private readonly List<FSMState> states = new List<FSMState>();
    private FSMState currentState;
    private FSMState previousState;
    private float stateEnterTime;

    public FSMState CurrentState
    {
        get { return currentState; }
    }

    /// <summary>
    /// States copy owner from the machine in AddFSMState, so it must be set here before any state
    /// is added.
    /// </summary>
    public static FSM CreateFSM(MonoBehaviour _owner)
    {
        FSM fsm = _owner.gameObject.AddComponent<FSM>();
        fsm.owner = _owner;
        return fsm;
    }

    public void AddFSMState(params FSMState[] _states)
    {
        foreach (FSMState state in _states)
        {
            // Skipping a registered state keeps its Init from running twice.
            if (state == null || states.Contains(state))
                continue;

            state.owner = owner;
            state.fsm = this;
            states.Add(state);
            // Init runs after owner and fsm are set, so it can use both.
            state.Init();
        }
    }

    /// <summary>
    /// Nothing stops changing to the current state: it exits and enters again.
    /// </summary>
    public void ChangeState(FSMState _nextState, Hashtable _parameters = null)
    {
        FSMState oldState = currentState;
        if (oldState != null)
            oldState.Exit(_nextState);

        previousState = oldState;
        currentState = _nextState;
        // Set before Enter, so GetTimeInCurrentState called inside Enter gives 0.
        stateEnterTime = Time.time;

        if (_nextState != null)
            _nextState.Enter(_parameters ?? new Hashtable());

        if (OnStateChange != null)
            OnStateChange(oldState, _nextState);
    }

    public FSMState GetCurrentState()
    {
        return currentState;
    }

    public FSMState GetPreviousState()
    {
        return previousState;
    }

    public List<FSMState> GetStates()
    {
        // Returns the machine's own list, so a caller's changes alter its states.
        return states;
    }

    /// <summary>Seconds since the current state was entered.</summary>
    public float GetTimeInCurrentState()
    {
        return Time.time - stateEnterTime;
    }

    public void Update()
    {
        if (currentState != null)
            currentState.Update();
    }

    public void LateUpdate()
    {
        if (currentState != null)
            currentState.LateUpdate();
    }

    [Serializable]
    public abstract class FSMState
    {
        /// <summary>
        /// Set by AddFSMState and not serialized, so only valid after registration.
        /// </summary>
        [NonSerialized] public MonoBehaviour owner;
        [NonSerialized] public FSM fsm;
        /// <summary>The state a machine that picks its own first state enters first.</summary>
        public bool initialState;

        public virtual void Init()
        {
        }

        public virtual void Enter(Hashtable _parameters)
        {
        }

        public virtual void Exit(FSMState _nextState)
        {
        }

        public virtual void Update()
        {
        }

        public virtual void LateUpdate()
        {
        }

        public void ChangeState(FSMState _nextState, Hashtable _parameters = null)
        {
            // Needs the state added with AddFSMState first; before that fsm is null.
            fsm.ChangeState(_nextState, _parameters);
        }
    }
}

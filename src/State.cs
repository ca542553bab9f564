/*
 * Base class for an owner's states. It keeps the owner and the Animator taken from its MapElement,
 * so the owner must have one. Subclasses override the enter, per-frame, exit and animation-over
 * hooks, which do nothing here.
 */
using UnityEngine;


public class State
{
    public StateType _StateType;
    protected GameObject StateOwner;
    protected Animator AnimatorController;
    protected string AnimationName;

    public State(GameObject _stateOwner)
    {
        StateOwner = _stateOwner;
        AnimatorController = StateOwner.GetComponent<MapElement>().Animatorr;
    }

    public virtual void Update()
    {
    }

    public virtual void OnEnterState()
    {
    }

    public virtual void OnExitState()
    {

    }



    public virtual void OnAnimationOver()
    {

    }
    public enum StateType
    {
        Running,
        Firing,
        Hurt,
        Throwing,
        Destroyed,
        RotateFire,
    } 
}

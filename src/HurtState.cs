/*
 * Sets the Hurt type and animation name and otherwise defers to the base State; exit and animation
 * end do nothing.
 */
using UnityEngine;

public class HurtState : State
{
    public HurtState(GameObject _stateOwner) : base(_stateOwner)
    {
        _StateType = StateType.Hurt;
        AnimationName = "Hurt";
    }

    public override void Update()
    {
        base.Update();
    }
    public override void OnEnterState()
    {
        base.OnEnterState();
    }
    public override void OnExitState()
    {
    }
    public override void OnAnimationOver()
    {
    }
}

/*
 * Runs the death of a map element, choosing the outcome by the owner's unit type. Entering the
 * state drops any RotateFire state and spawns a particle for every type except enemies. It then
 * crashes an enemy plane, plays the player's sinking animation and reports the loss, burns a
 * building, or asks the stage to erase a background map and destroys that map. OnExitState sends
 * the matching destroyed message for enemies and buildings and destroys the player object; for
 * buildings, OnBuildingDestroyed calls it itself once the fire is set.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class DestroyedState : State
{
    private MapElement _element;
    /// <summary>
    /// Set on each entry that passes the re-entry check; OnBuildingDestroyed clears it again for a
    /// partly broken building, so only a full break makes the next entry be ignored or repeated.
    /// </summary>
    private bool HasBeenBroken = false;
    public DestroyedState(GameObject _stateOwner) : base(_stateOwner)
    {
        _StateType = StateType.Destroyed;
        AnimationName = "Destroy";
        _element = StateOwner.GetComponent<MapElement>();
    }

    public override void Update()
    {
        base.Update();
    }
    IEnumerator EnemyPlainCarshed()
    {
        yield return new WaitForSeconds(0);
    }
    public override void OnEnterState()
    {
        // Entering again after a complete break: a ruined building ignores it, since removing the
        // state would report it destroyed again; a reused plane removes it and crashes again.
        if (HasBeenBroken)
        {
            if (_element.ThisUnit.Type == UnitType.UnitType_Building)
            {
                return;
            }
            _element.RemoveState(this._StateType);
        }
        if (_element.ContainState(State.StateType.RotateFire))
        {
            _element.RemoveState(State.StateType.RotateFire);
        }
        base.OnEnterState();
        HasBeenBroken = true;
        if (StateOwner.GetComponent<MapElement>().ThisUnit.Type != UnitType.UnitType_Enemy)
        {
            StateOwner.GetComponent<MapElement>().CreateParticle(StateOwner.transform.position);
        }
        // Component units get only the particle.
        switch (StateOwner.GetComponent<MapElement>().ThisUnit.Type)
        {
            case UnitType.UnitType_Enemy:
                _element.Animatorr.SetBool("carsh", true);
                _element.beginCrash();
                break;
            case UnitType.UnitType_Player:
                OnPlayerDestroyAnimation();
                StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_Lose, null);
                break;
            case UnitType.UnitType_Building:
                OnBuildingDestroyed();
                break;
            // MSG_EraseTheMap is the message MapGenerator.SendMsgToMap handles by appending the
            // next background above and dropping the bottom one.
            case UnitType.UnitType_BK:
                StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_EraseTheMap, null);
                StateOwner.GetComponent<MapElement>().DestroyObj();
                break;
            case UnitType.UnitType_Component:
                break;
        }



    }
    private void OnBuildingDestroyed()
    {
        // With an empty MicroColliders list the whole building burns: one fire with a null
        // collider, then either its Animator is switched on or, without one, the sprite becomes
        // the ruin image.
        if (_element.MicroColliders.Count == 0)
        {
            _element.CreateFire(null);
            if (_element.GetComponent<Animator>() != null)
            {
                _element.GetComponent<Animator>().enabled = true;
            }
            else
            {
                StateOwner.GetComponent<SpriteRenderer>().sprite = StateOwner.GetComponent<MapElement>().Ruin;
            }
            OnExitState();
            return;
        }
        // One fire is lit per micro collider. Exactly four switch the sprite to the ruin image and
        // keep HasBeenBroken set; any other count clears it, so a later entry is handled afresh
        // instead of being ignored. Either way OnExitState reports the building destroyed.
        foreach (var microCollider in _element.MicroColliders)
        {
            _element.CreateFire(microCollider);
        }

        if (_element.MicroColliders.Count == 4)
        {
            StateOwner.GetComponent<SpriteRenderer>().sprite = StateOwner.GetComponent<MapElement>().Ruin;
        }
        else
        {
            HasBeenBroken = false;
        }

        OnExitState();
    }
    private void OnPlayerDestroyAnimation()
    {
        AnimatorController.SetBool(AnimationName, true);
        // Over four seconds, linearly, the player sinks 10 units relative to its local position
        // and shrinks to half size; the blendable move can combine with other move tweens on the
        // same transform.
        StateOwner.transform.DOBlendableLocalMoveBy(new Vector3(0f, -10f, 0f), 4f).SetEase(Ease.Linear);
        StateOwner.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 4f).SetEase(Ease.Linear);
    }

    public override void OnExitState()
    {
        switch (StateOwner.GetComponent<MapElement>().ThisUnit.Type)
        {
            case UnitType.UnitType_Enemy:
                StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_EnemyPlaneDestroyed, _element.ThisUnit.ID);
                break;
            case UnitType.UnitType_Player:
                StateOwner.GetComponent<MapElement>().DestroyObj();
                break;
            case UnitType.UnitType_Building:
                StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_BuildingDestroyed, _element.ThisUnit.ID);
                break;
            case UnitType.UnitType_BK:
                break;
            case UnitType.UnitType_Component:
                break;
        }

    }
    public override void OnAnimationOver()
    {

    }
}

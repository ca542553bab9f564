/*
 * Player throwing state. Entering spawns a bomb at the player, decrements BombNum and reports the
 * new count. Update then counts down BombThrowCD and reports the remaining time each frame. At
 * zero it reports 0, plays a sound and removes this state from the player.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ThrowState : State
{
    PlayerUpdator player;
    float throwCD = 0f;
    float time;
    public ThrowState(GameObject _stateOwner) : base(_stateOwner)
    {
        _StateType = StateType.Throwing;
        AnimationName = "Throw";
        // player and the cooldown are set only when the owner has a PlayerUpdator; OnEnterState
        // and Update both use player.
        if (_stateOwner.TryGetComponent(out player))
        {
            throwCD = AboutStage.BombThrowCD;
            time = throwCD;
        }
    }

    public override void Update()
    {
        base.Update();
        time -= Time.deltaTime;
        if (time <= 0) 
        {
            time = 0;
            StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_FRESHBOMBCD, time);
            // Restored to the full cooldown before removal, so the next throw counts down from the
            // start again.
            time = throwCD;
            GameManager.Sound.PlaySound(SoundID.Sd_Kaca);
            player.RemoveState(StateType.Throwing);
        }
        else
        {
            StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_FRESHBOMBCD, time);
        }
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        GameObject playerBomb = player.CreateObj(player.playerBomb.gameObject);
        playerBomb.transform.position = StateOwner.transform.position;
        player.ThisUnit.BombNum--;
        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_FRESHBOOMNUM, player.ThisUnit.BombNum);
    }

    public override void OnExitState()
    {

    }

    public override void OnAnimationOver()
    {
        
    }


}

/*
 * Spawns bullets from a unit's bullet prefab according to the fire mode read from the owner at
 * construction. Player mode fires a spread every attackRate seconds, and Enemy mode fires one
 * bullet per second turned toward the player's side. EnemyOnce fires a single bullet on entry.
 * EnemyToPlayer works out a firing angle on entry, then fires every half second, counting shots in
 * cannonNum, and removes the state when that count reaches three. time accumulates in Update and
 * each mode resets it after firing.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireState : State
{
    public FireMode fireMode;
    Transform _playerPos;
    /// <summary>
    /// 炮台数量
    /// </summary>
    int cannonNum;
    /// <summary>
    /// 攻速
    /// </summary>
    float attackRate;
    float time;

    List<float> bulletPosList;
    /// <summary>
    /// Horizontal offsets from the owner's x for up to five cannons; the constructor picks a
    /// symmetric subset by cannon count.
    /// </summary>
    float[] bulletpos = new float[5] { -1, -0.3f, 0, 0.3f, 1 };
    MapElement element;
    int DirType;
    public FireState(GameObject _stateOwner) : base(_stateOwner)
    {
        _StateType = StateType.Firing;
        AnimationName = "Fire";
        fireMode = _stateOwner.GetComponent<MapElement>().ThisUnit._FireMode;
        element = _stateOwner.GetComponent<MapElement>();
        bulletPosList = new List<float>();
        // Only a player with bullet data gets cannon offsets and AboutStage.AttackRate; other
        // owners keep cannonNum and attackRate at 0 until the EnemyToPlayer mode reuses them.
        if (element.UnitBulletData != null)
        {
            if (element.ThisUnit.Type == UnitType.UnitType_Player)
            {
                cannonNum = element.ThisUnit.CannonNum;
                attackRate = AboutStage.AttackRate;


                // Example: 2 cannons give offsets −0.3 and 0.3, and 4 give −1, −0.3, 0.3 and 1. A
                // count outside 1–5 leaves the list empty, so PlayerNormalBullet fires nothing.
                switch (cannonNum)
                {
                    case 1:
                        bulletPosList.Add(0);
                        break;
                    case 2:
                        bulletPosList.Add(bulletpos[1]);
                        bulletPosList.Add(bulletpos[3]);
                        break;
                    case 3:
                        bulletPosList.Add(bulletpos[1]);
                        bulletPosList.Add(bulletpos[2]);
                        bulletPosList.Add(bulletpos[3]);
                        break;
                    case 4:
                        bulletPosList.Add(bulletpos[0]);
                        bulletPosList.Add(bulletpos[1]);
                        bulletPosList.Add(bulletpos[3]);
                        bulletPosList.Add(bulletpos[4]);
                        break;
                    case 5:
                        foreach (var pos in bulletpos)
                        {
                            bulletPosList.Add(pos);
                        }
                        break;
                }



            }
        }

    }
    public override void Update()
    {
        base.Update();
        time += Time.deltaTime;
        switch (fireMode)
        {
            case FireMode.Player:
                PlayerNormalBullet();
                break;
            case FireMode.Enemy:
                EnemyNormalBullet();
                break;
            case FireMode.EnemyToPlayer:
                // In this mode attackRate holds the angle set by EnemyToPlayerBullet, and
                // cannonNum counts the shots fired at half-second intervals.
                if (time >= 0.5f)
                {
                    time = 0;
                    GameObject go = element.CreateObj(element.UnitBulletData.gameObject);
                    go.transform.position = StateOwner.gameObject.transform.position;
                    go.transform.rotation = Quaternion.Euler(new Vector3(0, 0, attackRate));
                    cannonNum++;
                    if (cannonNum == 3)
                    {
                        StateOwner.GetComponent<MapElement>().RemoveState(this._StateType);
                    }
                }
                break;
        }
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        switch (fireMode)
        {
            case FireMode.EnemyOnce:
                {
                    GameObject go = element.CreateObj(element.UnitBulletData.gameObject);
                    // A negative y difference means the player is below the owner, so the bullet
                    // is turned 180° about z; otherwise it keeps the prefab's rotation.
                    if (StageManager.GetInstance().Player.transform.position.y - StateOwner.transform.position.y < 0)
                    {
                        go.transform.rotation = Quaternion.Euler(0, 0, 180);
                    }
                    go.transform.position = new Vector3(StateOwner.transform.position.x,
                    StateOwner.transform.position.y,
                    StateOwner.transform.position.z);
                }
                break;
            case FireMode.EnemyToPlayer:
                EnemyToPlayerBullet();
                break;

        }
    }
    public override void OnExitState()
    {


    }
    public override void OnAnimationOver()
    {

    }
    void PlayerNormalBullet()
    {
        //发射频率(击发时间间隔 单位: 秒)
        if (time >= attackRate)
        {


            foreach (var offset in bulletPosList)
            {
                GameObject go = element.CreateObj(element.UnitBulletData.gameObject);
                go.transform.position = new Vector3(StateOwner.transform.position.x + offset,
                    StateOwner.transform.position.y,
                    StateOwner.transform.position.z);
            }
            time = 0;


        }
    }
    void EnemyNormalBullet()
    {
        if (time >= 1.0f)
        {
            GameObject go = element.CreateObj(element.UnitBulletData.gameObject);
            if (StageManager.GetInstance().Player.transform.position.y - StateOwner.transform.position.y < 0)
            {
                go.transform.rotation = Quaternion.Euler(0, 0, 180);
            }
            go.transform.position = new Vector3(StateOwner.transform.position.x, StateOwner.transform.position.y, StateOwner.transform.position.z);
            time = 0;

        }
    }
    void EnemyToPlayerBullet()
    {
        Vector3 direction = StageManager.GetInstance().Player.gameObject.transform.position - StateOwner.transform.position;
        direction = -StateOwner.transform.up;
        // DirType packs the quadrant of the owner's downward axis: tens digit 1 when x > 0, else
        // 2; units digit 1 when y < 0, else 2.
        DirType = (direction.x > 0 ? 1 : 2) * 10;
        DirType += direction.y < 0 ? 1 : 2;
        direction.z = 0;
        //计算夹角
        float r = Vector3.Angle(Vector3.up, direction);
        // Vector3.Angle gives an unsigned 0–180 degrees, so the sign comes from the x side: for
        // direction (1, 0), DirType is 12, the angle 90 becomes −90, and a z rotation of −90 turns
        // up toward +x.
        r = DirType / 10 == 1 ? -r : r;
        attackRate = r;
        
    }
}

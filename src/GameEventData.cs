/*
 * Declares the enums shared across the stage, shop and menu code: item and panel kinds, stage
 * states, stage messages, unit roles, fire modes and fading coin kinds. Values are implicit except
 * where set, so inserting a member shifts every later one.
 */
using UnityEngine;

public enum AssemblingType
{
    MachineGun,
    Bomb,
    Tank,
    TopGun,
    /// <summary>
    /// TYPE_COUNT sits last, so its value, 4, equals the number of assembling types before it.
    /// </summary>
    TYPE_COUNT
}

public enum ShopCoinsType
{
    Small,
    Mid,
    Large
}

/// <summary>
/// addPhysic is the sixth entry, with value 5.
/// </summary>
public enum ShopItemType
{
    Plane,
    Bomb,
    Cannon,
    Tank,
    TopGun,
    addPhysic
}


public enum PanelType
{
    Setting,
    Record,
    Physical,
    CoinGet,
    /// <summary>
    /// Here TYPE_COUNT is also 4, after four panel kinds.
    /// </summary>
    TYPE_COUNT
}

public enum UIType
{
    /// <summary>
    /// Null is -1, leaving Title at 0.
    /// </summary>
    Null = -1,
    Title,
    Assembling,
    Shop
}


/// <summary>
/// Normal is 0, so a default PlayerTilt is Normal.
/// </summary>
public enum PlayerTilt
{
    Normal,
    Left,
    Right
}


public enum StageState
{
    OnPreparing,        //进入关卡
    OnRunning,          //运行关卡
    OnPause,            //暂停关卡
    OnComplete,
    OnRevive
}

/// <summary>
/// Messages take implicit values from 0 in declared order, so new messages belong at the end if
/// stored numbers must stay the same.
/// </summary>
public enum StageMsg
{
    MSG_BulletTime,                             // 开启子弹时间，停止动画
    MSG_PlayerGetFuckedByBullet,                // 玩家被子弹击中，生成爆炸

    MSG_PlayerGetHitByEnemyPlane,               // 玩家被飞机撞击
    MSG_EnemyPlaneGetHitByPlayerBomb,           // 玩家的炸弹击中敌机
    MSG_PLAYERCONTROLLER_ONPOINTERDOWN,         // 玩单击屏幕
    MSG_PLAYERCONTROLLER_ONPOINTERUP,           // 玩家抬起手指
    MSG_PLAYERCONTROLLER_ONBEGINDRAG,           // 玩家开始滑动屏幕
    MSG_PLAYERCONTROLLER_ONDRAG,                // 玩家滑动屏幕中
    MSG_PLAYERCONTROLLER_ONENDDRAG,             // 玩家滑动停止
    MSG_PLAYERCONTROLLER_SPEEDUP,               // 玩家机速加快
    MSG_PLAYERCONTROLLER_SPEEDRESET,            // 重置玩家机速
    MSG_PLAYERCHANGEFUEL,                        // 玩家燃料发生改变

    MSG_EnemyPlaneGetHitByPlayerBullet,         // 击中敌机
    MSG_Lose,                                   // 输掉游戏      
    MSG_Win,                                    // 赢得游戏（通关）

    MSG_Prepared,                      // 进入时刻表界面
    MSG_AIRPLANEBOOM,                             // 玩家小飞机爆炸
    MSG_FRESHBOOMNUM,                             // 刷新炸弹数量
    MSG_FRESHBOMBCD,                              // 刷新炸弹CD
    MSG_EnemyPlaneDestroyed,                    //每次敌机被消灭
    MSG_BuildingDestroyed,                      //带壁易被消灭
    MSG_EraseTheMap,                            //卷轴擦除地图显示
    MSG_DialogEnter,                            //关卡中的对话启动
    MSG_PreWarnning,                            //提前返回的检测
    MSG_EndOfTheMap,                            //最终地图的显示

    MSG_StopFiring,                             //地图切换销毁所有飞机
    MSG_ContinueGame,                           //地图切换重新恢复游戏
    MSG_BACKTOMAINUI,                            //地图切换返回主界面UI显示
    MSG_PlayerGetHitByAntiAir,
    MSG_ShowWarningDiglog,
    MSG_FRESHSCOREUI,
    /// <summary>
    /// The trailing comma after this last member is allowed, and the member takes value 31.
    /// </summary>
    MSG_PLAYERCHECKFIRESTATE,
}

/// <summary>
/// Shares names with RunningMode but not values: Component is 4 here and 3 there.
/// </summary>
public enum UnitType
{
    UnitType_Player,                                        // 玩家
    UnitType_Enemy,                                     // 飞机，坦克等移动物体。
    UnitType_Building,                                  // 建筑，地面。
    UnitType_BK,                                        // 本刊，不需要的物体（比如：漂亮的云）
    UnitType_Component,                                 // 建筑的组件，用来判断建筑什么时候被破坏。
};

/// <summary>
/// FireMode values run from 0 to 3 in declared order, Player through EnemyOnce.
/// </summary>
public enum FireMode
{
    Player,                                         // 子弹从玩家个方向射出
    Enemy,                                          // 子弹全方向持续射出
    EnemyToPlayer,                                  // 子弹射向玩家方向
    EnemyOnce                                       // 只射出一颗子弹就不发射（坦克）
};

/// <summary>
/// Two kinds, with Coins at 0 and Physical at 1.
/// </summary>
public enum FadingCoinsType
{
    Coins,
    Physical
}

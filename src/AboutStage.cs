/*
 * Stage tuning values for map speed, attack rates, bomb cooldown and damage, held as mutable
 * static floats.
 */
using UnityEngine;

public class AboutStage
{
    public static float MaxDuration=2f;
    //地图元素移动速度
    public static float MapElementBaseSpeed=1.5f;
    //攻击的速度
    public static float AttackRate=0.5f;
    //旋转攻击
    public static float RotateAttackRate = 0.2f;
    //高射炮攻击速度
    public static float Anti_AirRate = 0.8f;
    //投弹cd
    public static float BombThrowCD = 2f;
    //敌人伤害
    public static float EnemyDamage=30;
    //防空炮伤害
    public static float AntiAirDamage=20;

}

using System;
using UnityEngine;

/// <summary>
/// The start program: does the engine's part for the StartUp scene's game object. It makes the
/// GameManager object, steps frames until the game is ready, prints the record and quits, which
/// saves it.
/// </summary>
public static class Program
{
    public static int Main()
    {
        bool ready = false;
        GameManager.GameInitNumAction += (n, all) => Console.WriteLine("载入 {0}/{1}", n, all);
        GameManager.GameInitReadyAction += () => ready = true;

        new GameObject("GameManager").AddComponent<GameManager>();
        if (!Engine.StepUntil(() => ready))
        {
            Console.Error.WriteLine("载入失败");
            return 1;
        }

        PlayerRecord record = GameManager.Record.PlayerRecord;
        Unit unit = record.playerUnit;
        Console.WriteLine("金币 {0}", record.nCoins);
        Console.WriteLine("体力 {0}/60", record.nPhysical);
        Console.WriteLine("商店等级 {0}", string.Join(" ", record.ShopLevelList));
        Console.WriteLine("装备 炸弹 {0} 机炮 {1} 油箱 {2} 旋转机炮 {3}", unit.MaxBombNum, unit.CannonNum, unit.TankNum, unit.TopCannon);
        Console.WriteLine("记录 {0}", record.Records.Count);
        Application.Quit();
        return 0;
    }
}

/*
 * Exercises game startup through the test harness. Game.Boot drives GameManager until every
 * manager reports Started. Later tests boot again against the same data directory to check that
 * the player record survives quit, pause and reload. Stamina recovery is checked offline, from the
 * saved RecordTime, and live, by stepping simulated time with Game.Run. GameManager's events are
 * static and shared, so each handler is detached right after the boot it observes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootStartsEveryManagerInOrderAndReportsProgress()
    {
        var progress = new List<string>();
        // Each progress report is stored as "done/total"; only the last entry is checked, so the
        // final report must show all seven managers finished.
        Action<int, int> onProgress = (n, all) => progress.Add(n + "/" + all);
        GameManager.GameInitNumAction += onProgress;
        Game.Boot();
        GameManager.GameInitNumAction -= onProgress;

        Assert.Equal("7/7", progress[progress.Count - 1]);
        Assert.Equal(ManagerStatus.Started, GameManager.Record.Status);
        Assert.Equal(ManagerStatus.Started, GameManager.AD.Status);
        Assert.Equal(ManagerStatus.Started, GameManager.Purchanse.Status);
        Assert.Equal(ManagerStatus.Started, GameManager.Shop.Status);
        Assert.Equal(ManagerStatus.Started, GameManager.Sound.Status);
        Assert.Equal(ManagerStatus.Started, GameManager.Scene.Status);
        Assert.Equal(ManagerStatus.Started, GameManager.TongJi.Status);
        Assert.NotNull(GameManager.Config.avgConfigStream);

        var culture = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal separator, so parsing "1.5" and the map value here
        // checks that config reading does not follow the current culture; the finally block
        // restores the culture even when an assertion fails.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // A comment node sits before the unit entry, so the reader has to pass over
            // non-element nodes to reach unit 7.
            GameManager.Config.unitConfigStream = new MemoryStream(Encoding.UTF8.GetBytes("<Unit><!-- note --><Unit><ID>7</ID><Speed>1.5</Speed></Unit></Unit>"));
            Unit unit = new UnitFactory().GetUnit(7);
            Assert.Equal(7, unit.ID);
            Assert.Equal(1.5f, unit.Speed);
            Assert.Equal(0.05f, MapFactory.GetInstance().GetMapData(20).DataPairs[0].leftbottom.x);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void MissingConfigFileStopsTheLoad()
    {
        bool ready = false;
        Action onReady = () => ready = true;
        // Reset clears engine state and recorded errors, and both data paths point to fresh empty
        // directories, so the config files the manager looks for are absent.
        Engine.Reset();
        Application.persistentDataPath = Game.NewDataDir();
        Application.streamingAssetsPath = Game.NewDataDir();
        GameManager.GameInitReadyAction += onReady;
        new GameObject("GameManager").AddComponent<GameManager>();
        // 300 steps of 1/60 s simulate five seconds of frames, giving startup time to run and
        // fail.
        for (int i = 0; i < 300; i++)
            Engine.Step(1 / 60f);
        GameManager.GameInitReadyAction -= onReady;
        // The empty streaming path is cleared so later tests do not inherit it.
        Application.streamingAssetsPath = null;

        Assert.False(ready);
        // The load must stop without raising the ready event and must leave exactly one recorded
        // error, a SerializationException.
        Assert.IsType<SerializationException>(Assert.Single(Engine.Errors));
        Engine.Reset();
    }

    [Fact]
    public void FirstStartSavesDefaultRecordAndQuitSavesChanges()
    {
        string dir = Game.NewDataDir();
        Game.Boot(dir);
        PlayerRecord record = GameManager.Record.PlayerRecord;
        // Booting an empty directory writes record.dat with defaults: 60 stamina, shop levels
        // 1,1,1,1,0, no records, one tank and three bombs.
        Assert.True(File.Exists(Path.Combine(dir, "record.dat")));
        Assert.Equal(60, record.nPhysical);
        Assert.Equal(new List<int> { 1, 1, 1, 1, 0 }, record.ShopLevelList);
        Assert.Empty(record.Records);
        Assert.Equal(1, record.playerUnit.TankNum);
        Assert.Equal(3, record.playerUnit.MaxBombNum);

        record.nCoins = 321;
        // The second boot reads nCoins back from disk, so Quit must have saved the in-memory
        // record.
        Application.Quit();
        Game.Boot(dir);

        Assert.Equal(321, GameManager.Record.PlayerRecord.nCoins);
    }

    [Fact]
    public void LoadedRecordIsRepaired()
    {
        string dir = Game.NewDataDir();
        // Only nCoins is set before the record is written with BinaryFormatter; boot must keep the
        // 42 coins while filling in Records, the player unit type and its fuel.
        var broken = new PlayerRecord { nCoins = 42 };
        using (var file = File.Create(Path.Combine(dir, "record.dat")))
            new BinaryFormatter().Serialize(file, broken);

        Game.Boot(dir);
        PlayerRecord record = GameManager.Record.PlayerRecord;

        Assert.Equal(42, record.nCoins);
        Assert.NotNull(record.Records);
        Assert.Equal(UnitType.UnitType_Player, record.playerUnit.Type);
        Assert.Equal(AssembLingInfo.TankToFuelProportion, record.playerUnit.Fuel);
    }

    [Fact]
    public void StaminaRecoversOfflineAndCountsDownLive()
    {
        string dir = Game.NewDataDir();
        Game.Boot(dir);
        PlayerRecord record = GameManager.Record.PlayerRecord;
        record.nPhysical = 50;
        // Worked example: 330 s offline with no carried recovery time adds 5 points (330 / 60 = 5,
        // 30 s left), so 50 becomes 55.
        record.RecordTime = DateTime.Now.AddSeconds(-330);
        record.RecoverPhysicalTime = 0;
        GameManager.Record.SaveRecord();

        Game.Boot(dir);
        Assert.Equal(55, GameManager.Record.PlayerRecord.nPhysical);
        var clock = new GameObject("Time");
        clock.AddComponent<Text>();
        clock.AddComponent<TimeNow>();
        // After about one more second the countdown is just under 30 s, and TimeNow shows it as
        // "00:ss" in the Text on its own object.
        Game.Run(1.05f);
        int left = GameManager.GetInstance().PhysicalTime;
        Assert.InRange(left, 20, 30);
        Assert.Equal("00:" + left.ToString("00"), clock.GetComponent<Text>().text);
        // A further minute crosses the countdown once, adding one point.
        Game.Run(60);
        Assert.Equal(56, GameManager.Record.PlayerRecord.nPhysical);

        record = GameManager.Record.PlayerRecord;
        record.nPhysical = 40;
        // 120 s offline adds exactly two points with nothing left over, so the countdown restarts
        // near 60 and has dropped a few seconds after Game.Run(3).
        record.RecordTime = DateTime.Now.AddSeconds(-120);
        GameManager.Record.SaveRecord();
        Game.Boot(dir);
        Game.Run(3);
        Assert.Equal(42, GameManager.Record.PlayerRecord.nPhysical);
        Assert.InRange(GameManager.GetInstance().PhysicalTime, 55, 59);
    }

    [Fact]
    public void StaminaStaysWithinBoundsAndPauseStampsTime()
    {
        Game.Boot();
        // ChangePhysical clamps the value: -100 stops at 0 and +100 stops at 60.
        GameManager.Record.ChangePhysical(-100);
        Assert.Equal(0, GameManager.Record.PlayerRecord.nPhysical);
        GameManager.Record.ChangePhysical(100);
        Assert.Equal(60, GameManager.Record.PlayerRecord.nPhysical);

        // RecordTime is set to MinValue so the check proves that Pause(true) stamped the current
        // time.
        GameManager.Record.PlayerRecord.RecordTime = DateTime.MinValue;
        Application.Pause(true);
        Assert.True(DateTime.Now - GameManager.Record.PlayerRecord.RecordTime < TimeSpan.FromSeconds(5));
    }

    [Fact]
    public void EscapeTwiceWithinASecondQuitsAndSaves()
    {
        string dir = Game.NewDataDir();
        Game.Boot(dir);
        new GameObject("Exit").AddComponent<ExitGame>();
        GameManager.Record.PlayerRecord.nCoins = 77;

        Input.Press(KeyCode.Escape);
        Game.Run(0.1f);
        Input.Release(KeyCode.Escape);
        // The second press comes about 1.3 s after the first, outside the one-second window, so no
        // quit is requested.
        Game.Run(1.2f);
        Input.Press(KeyCode.Escape);
        Game.Run(0.1f);
        Assert.False(Engine.QuitRequested);
        Input.Release(KeyCode.Escape);
        Game.Run(0.2f);
        // The third press comes 0.3 s after the second, inside the window, so quit is requested.
        Input.Press(KeyCode.Escape);
        Game.Run(0.1f);

        Assert.True(Engine.QuitRequested);
        // Booting again shows that the quit path saved the changed coins.
        Game.Boot(dir);
        Assert.Equal(77, GameManager.Record.PlayerRecord.nCoins);
    }
}

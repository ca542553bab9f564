/*
 * Runs the stage built by StageScene through its whole life: the start countdown, map scrolling to
 * the win, enemy waves and anti-air fire, player movement, firing, bombing and fuel use, revive by
 * coins or ad, pausing, scoring of bombed buildings, and the ending chosen from the outcome. Most
 * tests boot the game and call StageScene.Running, so they begin after the countdown. They set
 * player record or shop values directly to force a case, then step time with Game.Run or
 * Game.RunUntil. StageManager.OnComplete is a static event, so tests that subscribe always
 * unsubscribe before asserting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StageTests
{
    /// <summary>
    /// Reads the live player unit each time, so values taken before and after a step can be
    /// compared.
    /// </summary>
    private static float Fuel
    {
        get { return GameManager.Record.PlayerRecord.playerUnit.Fuel; }
    }

    [Fact]
    public void StageCountsDownThenRuns()
    {
        Game.Boot();
        var stage = StageScene.Build();
        Game.Run(0.1f);
        // The stage stays in preparing through 2.9 s and is running by 3.2 s. StageScene.Running
        // relies on this timing.
        Assert.Equal(StageState.OnPreparing, stage._StageState);
        Assert.Equal(10, StageManager.Border.topBorder, 3);
        Assert.Equal(-5.625f, StageManager.Border.leftBorder, 3);
        Game.Run(2.8f);
        Assert.Equal(StageState.OnPreparing, stage._StageState);
        Game.Run(0.3f);
        Assert.Equal(StageState.OnRunning, stage._StageState);
        Game.Run(1.1f);
        // 1.1 s into running, the top UI node has slid to its rest position.
        Assert.Equal(Vector3.zero, Scene.Get<GameObject>(stage.UI, "TopUINode").transform.localPosition);
    }

    [Fact]
    public void MapsFillScrollAndFollowEachOtherToTheWin()
    {
        Game.Boot();
        // The burden used on this run is set directly, as the loadout screen would set it.
        GameManager.Shop.lastPlaneAllBurden = 45;
        bool? won = null;
        System.Action<bool> onComplete = success => won = success;
        StageManager.OnComplete += onComplete;
        var stage = StageScene.Running();
        var maps = Scene.Get<List<MapElement>>(stage.Map, "RunningMaps");
        var city = Scene.Get<List<MapData>>(stage.Map, "City");
        // Seashore has no zones. City zones are used up as the map scrolls, so their count drops
        // within 2 s.
        Assert.Empty(Scene.Get<MapData>(stage.Map, "Seashore").DataPairs);
        Assert.NotNull(GameObject.Find("Element12(Clone)"));
        int cityZones = city[0].DataPairs.Count;
        Game.Run(2);
        Assert.True(city[0].DataPairs.Count < cityZones);

        Game.Run(14);
        // The two running maps step their background index forward as they scroll: {1, 2} and then
        // {2, 3}.
        Assert.Equal(new[] { 1, 2 }, maps.Select(m => m.BKIdx));
        Game.Run(16);
        Assert.Equal(new[] { 2, 3 }, maps.Select(m => m.BKIdx));
        // Checks for a PersonDialogg whose text is Doolittle.Enter among the HUD's children.
        System.Func<bool> entering = () => stage.UI.CanvasTransform.GetComponentsInChildren<PersonDialogg>()
            .Any(d => Scene.Get<Text>(d, "ContentText").text == Doolittle.Enter);
        Assert.True(entering());
        Game.Run(8);
        Assert.False(entering());
        // After the entry dialog closes, the map stops running, but the win has not been reported
        // yet.
        Assert.False(Scene.Get<bool>(stage.Map, "OnRunning"));
        Assert.Null(won);
        Game.Run(20);
        StageManager.OnComplete -= onComplete;
        // The win is reported within the next 20 s, with the player flown out past the top border.
        Assert.True(won);
        Assert.True(stage.Player.transform.position.y > StageManager.Border.topBorder);
    }

    [Fact]
    public void WavesLaunchEnemiesThatFireCrashAndComeBack()
    {
        Game.Boot();
        var stage = StageScene.Running();
        Game.Run(0.5f);
        Assert.NotNull(GameObject.Find("AntiAirBomb(Clone)"));
        var ship = GameObject.Find("Element39(Clone)").GetComponent<MapElement>();
        // A second LaunchIt on the same ship adds no second Running state.
        ship.LaunchIt();
        ship.LaunchIt();
        Assert.Single(Scene.Get<List<State>>(ship, "UpdatingStates"), s => s._StateType == State.StateType.Running);
        var shell = GameObject.Find("AntiAirBullet(Clone)").GetComponent<Anti_air_unit2>();
        var marker = Scene.Get<GameObject>(shell, "TargetObj");
        marker.tag = "Prewarning";
        // The shell ignores its own prewarning marker and the player's collider, and keeps moving
        // at MapElementBaseSpeed: in 0.5 s it moves half of that speed.
        shell.SendMessage("OnTriggerEnter2D", marker.AddComponent<CircleCollider2D>());
        shell.SendMessage("OnTriggerEnter2D", stage.Player.GetComponent<Collider2D>());
        Vector3 blast = shell.transform.position;
        Game.Run(0.5f);
        Assert.Equal(AboutStage.MapElementBaseSpeed * 0.5f, Vector3.Distance(blast, shell.transform.position), 2);
        var planes = Scene.Get<List<MapElement>>(stage.Map, "EnemyPlaneInstances");
        var kamikazes = Scene.Get<List<MapElement>>(stage.Map, "KamikazeInstances");
        // No enemy plane runs at first. The first warning comes within 14 s, and 1.1 s after it
        // every kamikaze is running.
        Assert.DoesNotContain(planes, p => p.ContainState(State.StateType.Running));
        Assert.True(Game.RunUntil(() => Scene.Get<short>(stage.UI, "warningTimes") == 1, 14));
        Game.Run(1.1f);
        Assert.All(kamikazes, k => Assert.True(k.ContainState(State.StateType.Running)));
        Assert.True(Game.RunUntil(() => planes.Any(p => p.ContainState(State.StateType.Firing)), 5));
        var plane = planes.First(p => p.ContainState(State.StateType.Firing));
        Assert.True(Game.RunUntil(() => GameObject.Find("EnemyBullet(Clone)") != null, 2));

        // A player bullet on a plane with 1 HP destroys it. The kill is counted once, and the
        // plane is parked above the top border, out of Running, ready to come back.
        var bullet = Object.Instantiate(stage.GetBullet(0));
        plane.ThisUnit.HP = 1;
        bullet.SendMessage("OnTriggerEnter2D", plane.GetComponent<Collider2D>());
        Game.Run(1);
        Assert.Equal(1, GameManager.TongJi.GetDestoryNum((int)ElementID.NormalPlane));
        Assert.True(plane.transform.position.y > StageManager.Border.topBorder);
        Assert.False(plane.ContainState(State.StateType.Running));
        Game.Run(1);
        // A second later the count is still 1, so the kill is not counted twice.
        Assert.Equal(1, GameManager.TongJi.GetDestoryNum((int)ElementID.NormalPlane));
    }

    [Fact]
    public void PlayerMovesFiresBombsBurnsFuelAndRevivesForCoins()
    {
        Game.Boot();
        GameManager.Shop.lastPlaneAllBurden = 100;
        var stage = StageScene.Running();
        var player = stage.Player;
        var controller = stage.GetComponentInChildren<PlayerController>();
        var right = Scene.Get<ButtonPress>(controller, "RightButton");
        // Holding the right button for 3 s pins the player at the right border; the left arrow key
        // then moves it back.
        right.OnPointerDown(null);
        Game.Run(3);
        Assert.Equal(StageManager.Border.rightBorder, player.transform.position.x, 3);
        right.OnPointerUp(null);
        Input.Press(KeyCode.LeftArrow);
        Game.Run(1);
        Assert.True(player.transform.position.x < StageManager.Border.rightBorder - 0.5f);
        Input.Release(KeyCode.LeftArrow);

        var range = player.GetComponentInChildren<PlayerCannonRange>();
        var enemy = Scene.Get<List<MapElement>>(stage.Map, "EnemyPlaneInstances")[0];
        // An enemy inside the cannon range starts Firing, a bullet appears within 0.6 s, and
        // leaving the range stops Firing.
        range.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
        Assert.True(player.ContainState(State.StateType.Firing));
        Game.Run(0.6f);
        Assert.NotNull(GameObject.Find("PlayerBullet(Clone)"));
        range.SendMessage("OnTriggerExit2D", enemy.GetComponent<Collider2D>());
        Assert.False(player.ContainState(State.StateType.Firing));

        var bombButton = Scene.Get<Button>(stage.UI, "BoomButton");
        // Bombing takes the count from 3 to 2 and clones a bomb. The button is disabled briefly
        // and usable again within 2.3 s.
        bombButton.onClick.Invoke();
        Assert.Equal(2, player.ThisUnit.BombNum);
        Assert.NotNull(GameObject.Find("PlayerBomb(Clone)"));
        Game.Run(0.1f);
        Assert.False(bombButton.interactable);
        Game.Run(2.2f);
        Assert.True(bombButton.interactable);

        float before = Fuel;
        Assert.True(Game.RunUntil(() => Fuel < before, 1.1f));
        // Each fuel step takes Mathf.Log(10, 2.718), about 2.30.
        Assert.Equal(before - Mathf.Log(10, 2.718f), Fuel, 3);
        enemy.transform.position = new Vector3(0, 0, -5);
        Game.Run(0.05f);
        before = Fuel;
        enemy.SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        // Touching an enemy costs AboutStage.EnemyDamage, and an enemy bullet costs its damage of
        // 1.
        Assert.Equal(before - AboutStage.EnemyDamage, Fuel, 3);
        Object.Instantiate(stage.GetBullet(1)).SendMessage("OnTriggerEnter2D", player.GetComponent<Collider2D>());
        Assert.Equal(before - AboutStage.EnemyDamage - 1, Fuel, 3);

        // Fuel 1 runs out within 1.1 s and opens the revive panel. Without a loaded ad, the ad
        // button leaves it open.
        GameManager.Record.PlayerRecord.playerUnit.Fuel = 1;
        Game.Run(1.1f);
        var revive = Scene.Get<RevivePanel>(stage.UI, "revivePanel");
        Assert.Equal(StageState.OnRevive, stage._StageState);
        Assert.True(revive.Active);
        Scene.Click(revive, "Btn_ADBuy");
        Assert.True(revive.Active);
        GameManager.Record.PlayerRecord.nCoins = 150;
        // A coin revive costs 100 (150 to 50), refills fuel to 100 and bombs to 3, and resumes the
        // run.
        Scene.Click(revive, "Btn_CoinsBuy");
        Assert.False(revive.Active);
        Assert.Equal(StageState.OnRunning, stage._StageState);
        Assert.Equal(50, GameManager.Record.PlayerRecord.nCoins);
        Assert.Equal(100, Fuel);
        Assert.Equal(3, player.ThisUnit.BombNum);
    }

    [Fact]
    public void RevivedPlaneBurnsFuelAgainAndLosesWithTheCrashEnding()
    {
        Game.Boot();
        GameManager.Shop.lastPlaneAllBurden = 100;
        var stage = StageScene.Running();
        GameManager.Record.PlayerRecord.playerUnit.Fuel = 1;
        Game.Run(1.1f);
        var revive = Scene.Get<RevivePanel>(stage.UI, "revivePanel");
        TradPlusAndroid.MarkAdLoaded();
        // A loaded ad revives the plane once. When fuel runs out again the stage completes with no
        // second revive, plays PlaneCrash, and keeps no record.
        Scene.Click(revive, "Btn_ADBuy");
        Assert.Equal(StageState.OnRunning, stage._StageState);

        GameManager.Record.PlayerRecord.playerUnit.Fuel = 1;
        Game.Run(1.1f);
        Assert.Equal(StageState.OnComplete, stage._StageState);
        Game.Run(3);
        Assert.Equal("AVG", SceneManager.GetActiveScene().name);
        Assert.Equal(AVGID.PlaneCrash, GameManager.Scene.NextAVGID);
        Assert.Empty(GameManager.Record.PlayerRecord.Records);
        Assert.Equal(2, GameManager.Record.PlayerRecord.nCoins);
    }

    [Fact]
    public void CancelledReviveLoses()
    {
        Game.Boot();
        GameManager.Shop.lastPlaneAllBurden = 100;
        bool? won = null;
        System.Action<bool> onComplete = success => won = success;
        StageManager.OnComplete += onComplete;
        var stage = StageScene.Running();
        GameManager.Record.PlayerRecord.playerUnit.Fuel = 1;
        Game.Run(1.1f);
        var revive = Scene.Get<RevivePanel>(stage.UI, "revivePanel");
        // Clicking BackPanel declines the revive, reports a loss and hides the panel.
        Scene.Click(revive, "BackPanel");
        StageManager.OnComplete -= onComplete;
        Assert.False(won);
        Assert.False(revive.Active);
    }

    [Fact]
    public void BombedBuildingsScoreAndFeedTheResults()
    {
        Game.Boot();
        var stage = StageScene.Running();
        var buildings = Scene.Get<List<MapElement>>(stage.Map, "BuildingsPrefabs");
        // Clones of Element30 and Element31 are set at z 10, and the factory overlaps the house.
        var house = Object.Instantiate(buildings.Single(b => b.name == "Element30"), new Vector3(0, 0, 10), Quaternion.identity);
        var factory = Object.Instantiate(buildings.Single(b => b.name == "Element31"), new Vector3(0.5f, 0, 10), Quaternion.identity);
        Scene.Click(stage.UI, "BoomButton");
        Game.Run(0.1f);
        var bomb = GameObject.Find("PlayerBomb(Clone)");
        // Jumping the boom animation to its end enables the blast collider.
        bomb.GetComponent<Animator>().Play("boom", 0, 1);
        Game.Run(0.1f);
        Assert.True(bomb.GetComponent<CircleCollider2D>().enabled);
        bomb.SendMessage("OnTriggerEnter2D", house.GetComponent<Collider2D>());
        bomb.SendMessage("OnTriggerEnter2D", factory.GetComponent<Collider2D>());
        // A second hit on the same factory is not counted again.
        bomb.SendMessage("OnTriggerEnter2D", factory.GetComponent<Collider2D>());
        bomb.GetComponent<Animator>().Play("Smoke");
        Game.Run(1);

        // These two buildings together score -10. The bomb is destroyed once Smoke ends, and
        // marking the factory Destroyed again adds no count.
        Assert.Equal(-10, GameManager.TongJi.GetScoreResult());
        Assert.Equal("-10", Scene.Get<Text>(stage.UI, "ScoreText").text);
        Assert.Equal(1, GameManager.TongJi.GetDestoryNum((int)ElementID.House));
        Assert.Equal(1, GameManager.TongJi.GetDestoryNum((int)ElementID.Factory));
        Assert.True(bomb == null);
        factory.AddState(State.StateType.Destroyed);
        Assert.Equal(1, GameManager.TongJi.GetDestoryNum((int)ElementID.Factory));
    }

    [Fact]
    public void PauseShowsThePanelStopsAndContinuesOrLeavesWithoutReward()
    {
        Game.Boot();
        // The pause panel shows the best record and the bomb count taken when the stage starts.
        GameManager.Record.AddRecord(new Record { Score = 1200 });
        var stage = StageScene.Running();
        var pause = Scene.Get<PausePanel>(stage.UI, "pausePanel");
        Assert.Equal("1200", Scene.Get<Text>(pause, "RecordText").text);
        Assert.Equal("炸弹数量：3", Scene.Get<Text>(pause, "BombNum").text);

        stage.PauseGame();
        Assert.Equal(StageState.OnPause, stage._StageState);
        Assert.True(Scene.Get<GameObject>(pause, "PauseNode").activeSelf);
        var map = Scene.Get<List<MapElement>>(stage.Map, "RunningMaps")[0];
        float y = map.transform.position.y;
        // While paused, maps do not move.
        Game.Run(1);
        Assert.Equal(y, map.transform.position.y);

        Scene.Click(pause, "MusicButton");
        Scene.Click(pause, "SoundButton");
        Assert.False(GameManager.Sound.IsMusic);
        Assert.False(GameManager.Sound.IsVolume);

        stage.UI.UIOnContinue();
        Game.Run(0.2f);
        // Reopening the pause panel during the continue countdown shows it again. After it closes,
        // the stage stays paused for at least 2.4 s and is running by 2.7 s.
        pause.SetPauseActive(true);
        Game.Run(0.3f);
        Assert.True(Scene.Get<GameObject>(pause, "PauseNode").activeSelf);
        pause.SetPauseActive(false);
        Game.Run(2.4f);
        Assert.Equal(StageState.OnPause, stage._StageState);
        Game.Run(0.3f);
        Assert.Equal(StageState.OnRunning, stage._StageState);
        Game.Run(0.5f);
        Assert.True(map.transform.position.y < y);

        GameManager.TongJi.AddDestroyedBuilding((int)ElementID.ImperialPalace);
        // Leaving through the confirm dialog returns to Main with no coins and no new record, even
        // though a building was destroyed.
        Scene.Click(pause, "BackMainUiBtn");
        var dialog = stage.UI.CanvasTransform.GetComponentInChildren<NormalDialog>();
        Scene.Click(dialog, "PositiveButton");
        Game.Run(1);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(0, GameManager.Record.PlayerRecord.nCoins);
        Assert.Single(GameManager.Record.PlayerRecord.Records);
    }

    [Fact]
    public void WinWritesTheResultOnceAndPlaysTheEndingBeforeTheResults()
    {
        Game.Boot();
        var stage = StageScene.Running();
        GameManager.TongJi.AddDestroyedBuilding((int)ElementID.ImperialPalace);
        // Nothing is paid within 2.5 s of the win. By 3 s the AVG scene has loaded with
        // ForcedToSea and will continue to FinalEstimate, and the coins, the 500 record and
        // isNewRecord are written.
        stage.SendMsgToStage(StageMsg.MSG_Win);
        Game.Run(2.5f);
        Assert.Equal(0, GameManager.Record.PlayerRecord.nCoins);
        Game.Run(0.5f);

        Assert.Equal("AVG", SceneManager.GetActiveScene().name);
        Assert.Equal(AVGID.ForcedToSea, GameManager.Scene.NextAVGID);
        Assert.Equal("FinalEstimate", GameManager.Scene.avgNextScene);
        Assert.Equal(2 + 5, GameManager.Record.PlayerRecord.nCoins);
        Assert.Equal(500, Assert.Single(GameManager.Record.PlayerRecord.Records).Score);
        Assert.True(GameManager.TongJi.isNewRecord);
        Game.Run(3);
        // Three seconds later the coins are still 7, so the result is written once.
        Assert.Equal(7, GameManager.Record.PlayerRecord.nCoins);
    }

    /// <summary>
    /// Each row changes one input from a base case. A loss with bombs left gives PlaneCrash, and
    /// with none GloriousDead. A win gives ForcedToSea, Escape with a top gun, ForceToLand with 200
    /// fuel, Arrived with 200 fuel and no bombs, and BadHurt with 200 fuel and a destroyed house.
    /// </summary>
    [Theory]
    [InlineData(false, 3, 100, 0, 0, AVGID.PlaneCrash)]
    [InlineData(false, 0, 100, 0, 0, AVGID.GloriousDead)]
    [InlineData(true, 3, 100, 0, 0, AVGID.ForcedToSea)]
    [InlineData(true, 3, 100, 1, 0, AVGID.Escape)]
    [InlineData(true, 3, 200, 0, 0, AVGID.ForceToLand)]
    [InlineData(true, 0, 200, 0, 0, AVGID.Arrived)]
    [InlineData(true, 3, 200, 0, 1, AVGID.BadHurt)]
    public void EndingFollowsTheRun(bool win, int bombs, float fuel, int topGun, int houses, AVGID ending)
    {
        Game.Boot();
        // Build without Running: the result message goes straight to the UI, so the countdown is
        // not needed.
        var stage = StageScene.Build();
        Unit unit = GameManager.Record.PlayerRecord.playerUnit;
        unit.BombNum = bombs;
        unit.Fuel = fuel;
        unit.TopCannon = topGun;
        for (int i = 0; i < houses; i++)
            GameManager.TongJi.AddDestroyedBuilding((int)ElementID.House);
        stage.UI.SendMsgToUi(win ? StageMsg.MSG_Win : StageMsg.MSG_Lose);
        Game.Run(3);
        Assert.Equal(ending, GameManager.Scene.NextAVGID);
    }
}

/*
 * Drives the main menu end to end against a freshly booted game: title stats and starting a run,
 * the screen back stack and popup panels, the one-time notice, shop upgrades, stamina and coin
 * purchases, ad request retries, the loadout screen and its saving, the top-ten record list, sound
 * settings and record deletion. Each test calls Game.Boot first so that the player record, shop
 * and sound state start from their defaults. It then acts through the menu's public handlers or
 * Scene.Click, and steps time with Game.Run so that timed transitions, slides and fading messages
 * can finish before anything is asserted.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TitleShowsPlayerInfoAndStartSpendsStaminaAndLoadsTheStage()
    {
        // Stamina starts full at 60/60. After -58 it reads 2/60, so the title labels follow
        // ChangeCoins and ChangePhysical without any explicit refresh call.
        Game.Boot();
        var main = MainMenu.Build();
        var title = main.GetComponent<TitleUI>();
        Assert.Equal("60/60", Scene.Get<Text>(title, "PhysicalText").text);
        GameManager.Record.ChangeCoins(25);
        GameManager.Record.ChangePhysical(-58);
        Assert.Equal("25", Scene.Get<Text>(title, "CoinsText").text);
        Assert.Equal("2/60", Scene.Get<Text>(title, "PhysicalText").text);

        // With only 2 stamina the start is refused: a message appears and no stamina is taken.
        Scene.Click(title, "StartButton");
        Game.Run(0.1f);
        Assert.Equal(MainUIMessage.MSG_NeedPhysical, MainMenu.Message(main));
        Assert.Equal(2, GameManager.Record.PlayerRecord.nPhysical);

        // 2 + 8 gives 10 stamina, and one start leaves 7, so a run costs 3. The cost is taken at
        // the click, before any scene loads.
        GameManager.Record.ChangePhysical(8);
        Scene.Click(title, "StartButton");
        Assert.Equal(7, GameManager.Record.PlayerRecord.nPhysical);
        // The stage scene loads only after a delay of more than 4 s and no more than 6 s after the
        // click.
        Game.Run(4);
        Assert.NotEqual("Stage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Game.Run(2);
        Assert.Equal("Stage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ScreensFollowTheBackStackAndPanelsGiveTouchBack()
    {
        Game.Boot();
        var main = MainMenu.Build();
        // Title, then Assembling, then Shop pushes two screens onto the stack; each change gets
        // 1.1 s to finish its transition before the next call.
        main.GoAssemblingUI();
        Game.Run(1.1f);
        main.GoShopUI();
        Game.Run(1.1f);
        Assert.True(MainUIManager.Shop.Active);
        main.OnBackBtnClick();
        Game.Run(1.1f);
        Assert.True(MainUIManager.Assembling.Active);
        main.OnBackBtnClick();
        Game.Run(1.1f);

        // Two backs unwind to the title, leave _UIStack empty and leave touch unblocked.
        Assert.True(MainUIManager.Title.Active);
        Assert.False(MainUIManager.Assembling.Active);
        Assert.False(MainUIManager.Shop.Active);
        Assert.Empty(Scene.Get<Stack<UIType>>(main, "_UIStack"));
        Assert.False(MainMenu.TouchBlocked(main));

        // Opening the first panel blocks touch for its 0.5 s opening. Panels opened while one is
        // already up, or panels that are already open, never block.
        main.OnOpenSettingPanel();
        Assert.True(MainMenu.TouchBlocked(main));
        Game.Run(0.5f);
        Assert.False(MainMenu.TouchBlocked(main));
        Assert.True(MainMenu.Panel<SettingPanel>(main).Active);
        main.OnOpenRecordPanel();
        main.OnOpenPhysicalPanel();
        main.OnOpenCoinPanel();
        Game.Run(0.5f);
        Assert.False(MainMenu.TouchBlocked(main));
        Assert.All(Scene.Get<List<IMainUIPanel>>(main, "_PanelList"), p => Assert.True(p.Active));
        main.OnOpenRecordPanel();
        Assert.False(MainMenu.TouchBlocked(main));
        main.OnOpenSettingPanel();
        Assert.False(MainMenu.TouchBlocked(main));
        // SetActive(false, callback) runs the callback at once, so the count is already 2 before
        // any time passes.
        int closed = 0;
        MainMenu.Panel<CoinPanel>(main).SetActive(false, () => closed++);
        MainMenu.Panel<PhysicalPanel>(main).SetActive(false, () => closed++);
        Assert.Equal(2, closed);
        // OnClosePanel closes every panel in _PanelList, including the ones still open.
        main.OnClosePanel();
        Assert.All(Scene.Get<List<IMainUIPanel>>(main, "_PanelList"), p => Assert.False(p.Active));

        // A newer fading message replaces the current one. Unity's overloaded == reports the
        // destroyed first message as null, which is why the check is first == null rather than
        // Assert.Null.
        main.PlayFadingMessage("one");
        var first = Scene.Get<FadingMessage>(main, "_curentFadingMessage");
        main.PlayFadingMessage("two");
        Game.Run(0.1f);
        Assert.True(first == null);
        Assert.Equal("two", MainMenu.Message(main));
        // The remaining message clears itself within 2 s.
        Game.Run(2);
        Assert.Null(MainMenu.Message(main));
    }

    [Fact]
    public void NoticeShowsOnceARun()
    {
        Game.Boot();
        var main = MainMenu.Build();
        // NoticeShowed is static game state, so it is reset here to keep this test independent of
        // test order.
        GameManager.NoticeShowed = false;
        NoticePanel first = NewNotice();
        Game.Run(0.6f);
        // The notice's parent node slides from -960 to 0 within 0.6 s, and it slides back after
        // BackButton.
        Assert.Equal(0, first.transform.parent.localPosition.y, 3);
        Assert.Equal(Notice.Notice_Title, first.title.text);
        first.BackButton.onClick.Invoke();
        Game.Run(0.6f);
        Assert.Equal(-960, first.transform.parent.localPosition.y, 3);

        // Once a notice has been shown in a run, a second one stays at its starting position.
        NoticePanel second = NewNotice();
        Game.Run(0.6f);
        Assert.Equal(-960, second.transform.parent.localPosition.y, 3);
    }

    /// <summary>
    /// Places a new NoticeNode at y -960 with a NoticePanel child, wires the panel's fields, and
    /// activates it last so that its startup sees every field already set.
    /// </summary>
    private static NoticePanel NewNotice()
    {
        var node = Scene.UI("NoticeNode");
        node.transform.localPosition = new Vector3(0, -960, 0);
        var notice = Scene.Object<NoticePanel>();
        notice.transform.SetParent(node.transform, false);
        Scene.Wire(notice);
        notice.gameObject.SetActive(true);
        return notice;
    }

    [Fact]
    public void ShopUpgradeTakesCoinsAndRaisesTheLevel()
    {
        Game.Boot();
        var main = MainMenu.Build();
        main.GoShopUI();
        Game.Run(1.1f);
        var nodes = Scene.Get<List<ShopItemNode>>(MainUIManager.Shop, "itemNodeList");
        ShopItemNode cannon = nodes.Single(n => n.ItemType == ShopItemType.Cannon);
        int price = GameManager.Shop.GetItemPrice(ShopItemType.Cannon);
        Assert.Equal(price.ToString(), Scene.Get<Text>(cannon, "priceText").text);

        // Coins are set exactly to the price, so a successful buy leaves 0.
        GameManager.Record.PlayerRecord.nCoins = price;
        // The node's getButton only opens the confirmation panel; the purchase itself happens on
        // the panel's own getButton.
        Scene.Click(cannon, "getButton");
        var panel = Scene.Get<ShopGetItemPanel>(MainUIManager.Shop, "ItemPanel");
        Assert.True(panel.gameObject.activeSelf);
        Scene.Click(panel, "getButton");

        Assert.Equal(0, GameManager.Record.PlayerRecord.nCoins);
        // The level goes from 1 to 2. The price text moves to the next level's price, and two
        // level lamps show the lit sprite.
        Assert.Equal(2, GameManager.Record.PlayerRecord.ShopLevelList[(int)ShopItemType.Cannon]);
        Assert.False(panel.gameObject.activeSelf);
        Assert.Equal(GameManager.Shop.GetItemPrice(ShopItemType.Cannon).ToString(), Scene.Get<Text>(cannon, "priceText").text);
        var lamps = Scene.Get<List<Image>>(cannon, "levelImages");
        Assert.Equal(2, lamps.Count(l => l.sprite.name.EndsWith("img_deng_1")));
        Game.Run(0.1f);
        Assert.Equal(string.Format(MainUIMessage.MSG_ItemLevelUp, "机炮数量"), MainMenu.Message(main));

        // A second upgrade with 0 coins shows the coin message, keeps level 2 and leaves the panel
        // open, so it is closed here by hand.
        Scene.Click(cannon, "getButton");
        Scene.Click(panel, "getButton");
        Game.Run(0.1f);
        Assert.Equal(MainUIMessage.MSG_NeedCoins, MainMenu.Message(main));
        Assert.Equal(2, GameManager.Record.PlayerRecord.ShopLevelList[(int)ShopItemType.Cannon]);
        Assert.True(panel.gameObject.activeSelf);
        panel.OnClose();

        // TopGun at level 1 is already at its maximum, so its click only shows a message and never
        // opens the panel.
        GameManager.Record.PlayerRecord.ShopLevelList[(int)ShopItemType.TopGun] = 1;
        Scene.Click(nodes.Single(n => n.ItemType == ShopItemType.TopGun), "getButton");
        Game.Run(0.1f);
        Assert.Equal(MainUIMessage.MSG_MaxLevel, MainMenu.Message(main));
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void StaminaAndCoinsForCoinsOrAds()
    {
        Game.Boot();
        var main = MainMenu.Build();
        var physical = MainMenu.Panel<PhysicalPanel>(main);
        var coins = MainMenu.Panel<CoinPanel>(main);
        // This leaves 60 - 30 = 30 stamina and 150 coins.
        GameManager.Record.ChangePhysical(-30);
        GameManager.Record.PlayerRecord.nCoins = 150;

        // A coin buy adds 10 stamina for 100 coins (30 to 40, 150 to 50). The next buy, with only
        // 50 coins, fails and changes nothing.
        Scene.Click(physical, "Btn_CoinsBuy");
        Assert.Equal(40, GameManager.Record.PlayerRecord.nPhysical);
        Assert.Equal(50, GameManager.Record.PlayerRecord.nCoins);
        Scene.Click(physical, "Btn_CoinsBuy");
        Game.Run(0.1f);
        Assert.Equal(MainUIMessage.MSG_NeedCoins, MainMenu.Message(main));
        Assert.Equal(40, GameManager.Record.PlayerRecord.nPhysical);

        // With no ad loaded, both panels' ad buttons only show a message and change nothing.
        Scene.Click(physical, "Btn_ADBuy");
        Game.Run(0.1f);
        Assert.Equal(MainUIMessage.MSG_ADNotReady, MainMenu.Message(main));
        Scene.Click(coins, "Btn_ADBuy");
        Game.Run(0.1f);
        Assert.Equal(MainUIMessage.MSG_ADNotReady, MainMenu.Message(main));
        Assert.Equal(40, GameManager.Record.PlayerRecord.nPhysical);
        Assert.Equal(50, GameManager.Record.PlayerRecord.nCoins);

        // MarkAdLoaded readies one ad. The first click uses it for +10 stamina (40 to 50), and the
        // second click gets nothing. The next ad gives +50 coins (50 to 100).
        TradPlusAndroid.MarkAdLoaded();
        Scene.Click(physical, "Btn_ADBuy");
        Scene.Click(physical, "Btn_ADBuy");
        Assert.Equal(50, GameManager.Record.PlayerRecord.nPhysical);
        TradPlusAndroid.MarkAdLoaded();
        Scene.Click(coins, "Btn_ADBuy");
        Assert.Equal(100, GameManager.Record.PlayerRecord.nCoins);
    }

    [Fact]
    public void FailedAdLoadIsRetriedThreeTimes()
    {
        Game.Boot();
        // Boot sends one ad request. After a failed load, the next request comes more than 22 s
        // and no more than 24 s later. There are three retries in all, so the count stops at 4.
        Assert.Equal(1, TradPlusAndroid.RequestCount);
        Game.Run(22);
        Assert.Equal(1, TradPlusAndroid.RequestCount);
        Game.Run(2);
        Assert.Equal(2, TradPlusAndroid.RequestCount);
        Game.Run(100);
        Assert.Equal(4, TradPlusAndroid.RequestCount);
    }

    [Fact]
    public void LoadoutKeepsToBurdenAndOwnedCountsAndIsWritten()
    {
        // A data directory of its own lets this test quit, boot again from the same place and read
        // back what was saved.
        string dir = Game.NewDataDir();
        Game.Boot(dir);
        var main = MainMenu.Build();
        main.GoAssemblingUI();
        Game.Run(1.1f);
        var tips = Scene.Get<List<AssemblingTip>>(MainUIManager.Assembling, "tipList");
        AssemblingTip Tip(AssemblingType type) => tips.Single(t => t.Type == type);
        Text weight = Scene.Get<Text>(MainUIManager.Assembling, "Residualload");
        // The burden label reads used/maximum; the default loadout uses 45 of 48.
        Assert.Equal("45/48", weight.text);

        Scene.Click(Tip(AssemblingType.Tank), "PlusButtom");
        Assert.Equal(1, Tip(AssemblingType.Tank).Num);
        // Down then up leaves Bomb at 2. Three downs from 2 stop at 0, so counts never go below
        // zero.
        Scene.Click(Tip(AssemblingType.Bomb), "DownButtom");
        Scene.Click(Tip(AssemblingType.Bomb), "PlusButtom");
        Assert.Equal(2, Tip(AssemblingType.Bomb).Num);
        for (int i = 0; i < 3; i++)
            Scene.Click(Tip(AssemblingType.Bomb), "DownButtom");
        Assert.Equal(0, Tip(AssemblingType.Bomb).Num);
        Scene.Click(Tip(AssemblingType.MachineGun), "DownButtom");
        Scene.Click(Tip(AssemblingType.Tank), "PlusButtom");
        Assert.Equal(2, Tip(AssemblingType.Tank).Num);
        // After clearing bombs and machine gun and adding a second tank, the burden reads 40/48.
        Assert.Equal("40/48", weight.text);

        // Going back writes the loadout into playerUnit, and loading the stage copies the used
        // burden into lastPlaneAllBurden.
        main.OnBackBtnClick();
        Unit unit = GameManager.Record.PlayerRecord.playerUnit;
        Assert.Equal((0, 0, 2, 200f, 0), (unit.MaxBombNum, unit.CannonNum, unit.TankNum, unit.Fuel, unit.TopCannon));
        GameManager.Scene.LoadStageScene();
        Game.Run(0.1f);
        Assert.Equal(40, GameManager.Shop.lastPlaneAllBurden);

        // Quitting saves the record into dir, and booting from dir restores the same unit.
        Application.Quit();
        Game.Boot(dir);
        unit = GameManager.Record.PlayerRecord.playerUnit;
        Assert.Equal((0, 0, 2, 200f, 0), (unit.MaxBombNum, unit.CannonNum, unit.TankNum, unit.Fuel, unit.TopCannon));
    }

    [Fact]
    public void BestTenRecordsAreKeptAndListedRanked()
    {
        Game.Boot();
        var main = MainMenu.Build();
        // Run n destroys n normal planes worth 40 each, so the runs score 40, 80, up to 440. Only
        // the best ten are kept, highest first, which drops run 1's 40.
        for (int run = 1; run <= 11; run++)
        {
            for (int i = 0; i < run; i++)
                GameManager.TongJi.AddDestroyedPlane((int)ElementID.NormalPlane);
            GameManager.TongJi.SetResultToRecord(true);
            GameManager.TongJi.ClearTongji(false);
        }
        var scores = GameManager.Record.PlayerRecord.Records.Select(r => r.Score).ToList();
        Assert.Equal(Enumerable.Range(2, 10).Reverse().Select(n => n * 40), scores);

        // The panel makes one node per record, highest score first, and the last node's rank image
        // ends in /10.
        main.OnOpenRecordPanel();
        var nodes = Scene.Get<List<RecordNode>>(MainMenu.Panel<RecordPanel>(main), "NodeList");
        Assert.Equal(10, nodes.Count);
        Assert.Equal("440", Scene.Get<Text>(nodes[0], "scoreText").text);
        Assert.EndsWith("/10", Scene.Get<Image>(nodes[9], "rankingImg").sprite.name);

        // AddRecord puts its record at the top while the list stays capped at ten.
        main.AddRecord();
        Assert.Equal(44964, GameManager.Record.PlayerRecord.Records.First().Score);
        Assert.Equal(10, GameManager.Record.PlayerRecord.Records.Count);
    }

    [Fact]
    public void SettingPanelSwitchesMusicAndSound()
    {
        Game.Boot();
        var main = MainMenu.Build();
        var setting = MainMenu.Panel<SettingPanel>(main);
        // The first AudioSource on the GameManager carries music, the second sound effects.
        AudioSource[] sources = GameManager.GetInstance().GetComponents<AudioSource>();
        Assert.True(sources[0].isPlaying);

        // Turning both off stops the music at once, and later PlayMusic and PlaySound calls play
        // nothing.
        Game.Run(0.3f);
        Scene.Click(setting, "MusicButton");
        Scene.Click(setting, "SoundButton");
        Assert.False(GameManager.Sound.IsMusic);
        Assert.False(GameManager.Sound.IsVolume);
        Assert.False(sources[0].isPlaying);
        GameManager.Sound.PlayMusic(MusicID.Msc_StageMusic);
        GameManager.Sound.PlaySound(SoundID.Sd_Win);
        Assert.False(sources[0].isPlaying);
        Assert.False(sources[1].isPlaying);

        Game.Run(0.3f);
        // Turning music back on plays the last requested track, the stage music, not the menu
        // track.
        Scene.Click(setting, "MusicButton");
        Assert.True(sources[0].isPlaying);
        Assert.Equal("Music/Msc_StageMusic", sources[0].clip.name);
    }

    [Fact]
    public void DeletedRecordIsNotSavedOnQuit()
    {
        string dir = Game.NewDataDir();
        Game.Boot(dir);
        var main = MainMenu.Build();
        // DeleteRecord removes record.dat immediately, and quitting afterwards does not write it
        // again.
        main.DeleteRecord();
        Assert.False(File.Exists(Path.Combine(dir, "record.dat")));
        Application.Quit();
        Assert.False(File.Exists(Path.Combine(dir, "record.dat")));
    }
}

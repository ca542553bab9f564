/*
 * Drives the story and results flow through scene loads. LoadAvgScene opens the AVG scene, whose
 * factory in SceneManager.Contents builds it with StoryScene. Each click on Controller advances
 * one dialogue unit, and once the story ends the requested next scene loads. Other tests check
 * that the start button requests the opening story, and that the results screen shows scores,
 * ending and ad reward, then returns to Main.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
    [Fact]
    public void StoryShowsEachUnitPerClickThenLoadsTheNextScene()
    {
        Game.Boot();
        AVG_System avg = null;
        // The factory captures the created AVG_System so the test can inspect it after the scene
        // loads.
        SceneManager.Contents["AVG"] = () => avg = StoryScene.Avg();
        var firstLoads = new List<bool>();
        // LoadMainSceneAction reports a bool on each Main load; the opening story must produce
        // exactly one true.
        GameManager.Scene.LoadMainSceneAction += firstLoads.Add;
        GameManager.Scene.LoadAvgScene(AVGID.GameStart, "Main");
        Game.Run(1);

        var person = Scene.Get<PersonDialogg>(avg, "PERSON");
        Assert.Equal("杜立特", Scene.Get<Text>(person, "NameText").text);
        Assert.Equal("Images/heads/dulite", Scene.Get<Image>(person, "HeadImage").sprite.name);
        Assert.StartsWith("1942年4月", Scene.Get<Text>(person, "ContentText").text);
        var controller = Scene.Get<Button>(avg, "Controller");
        controller.onClick.Invoke();
        Game.Run(1);
        Assert.Equal("飞行员", Scene.Get<Text>(person, "NameText").text);
        Assert.Equal("明白，长官！炸完目标，我们往西飞。", Scene.Get<Text>(person, "ContentText").text);
        controller.onClick.Invoke();
        Game.Run(1);
        // The third unit hides the speaker's name text.
        Assert.False(Scene.Get<Text>(person, "NameText").gameObject.activeSelf);
        controller.onClick.Invoke();
        Game.Run(1.1f);
        // After the fourth click the story is still showing; two more clicks finish it, and the
        // 1.1 s run covers the move into Main.
        Assert.Equal("AVG", SceneManager.GetActiveScene().name);
        controller.onClick.Invoke();
        controller.onClick.Invoke();
        Game.Run(1.1f);

        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        Assert.Equal(new List<bool> { true }, firstLoads);

        // The Arrived story needs only two clicks before FinalEstimate loads.
        GameManager.Scene.LoadAvgScene(AVGID.Arrived, "FinalEstimate");
        Game.Run(0.5f);
        Scene.Click(avg, "Controller");
        Scene.Click(avg, "Controller");
        Game.Run(1.1f);
        Assert.Equal("FinalEstimate", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StartScreenStartButtonLeadsToTheOpeningStory()
    {
        StartUpController start = null;
        Game.Boot(scene: () =>
        {
            start = Scene.Object<StartUpController>();
            Scene.Wire(start);
            start.gameObject.SetActive(true);
        });
        Assert.True(Scene.Get<GameObject>(start, "StartPanelNode").activeSelf);
        // The start panel shows and the slider stays hidden until start is pressed.
        Assert.False(Scene.Get<GameObject>(start, "SliderNode").activeSelf);

        Scene.Click(start, "StartButton");
        Game.Run(0.4f);
        // Within 0.4 s of the click the AVG scene is active, with GameStart recorded as the story
        // and Main as the scene after it.
        Assert.Equal("AVG", SceneManager.GetActiveScene().name);
        Assert.Equal(AVGID.GameStart, GameManager.Scene.NextAVGID);
        Assert.Equal("Main", GameManager.Scene.avgNextScene);
    }

    [Fact]
    public void ResultsShowScoreCoinsEndingAndDestroyedKinds()
    {
        Game.Boot();
        GameManager.Record.AddRecord(new Record { Score = 900, Time = DateTime.Now });
        var tally = GameManager.TongJi;
        tally.AddDestroyedPlane((int)ElementID.NormalPlane);
        tally.AddDestroyedPlane((int)ElementID.NormalPlane);
        tally.AddDestroyedBuilding((int)ElementID.House);
        tally.AddDestroyedBuilding((int)ElementID.ImperialPalace);
        tally.SetGameTime(60);
        tally.SetResultToRecord(true);
        // Two normal planes, a house and the palace destroyed over 60 s yield a coin result of 30.
        Assert.Equal(25 + 5, tally.GetCoinsResult());
        int coins = GameManager.Record.PlayerRecord.nCoins;
        GameManager.Scene.NextAVGID = AVGID.Arrived;
        GameOverPanel panel = null;
        SceneManager.Contents["FinalEstimate"] = () => panel = StoryScene.Results();
        GameManager.Scene.LoadFinalEstimateScene();
        Game.Run(1);

        // Worked example: the node lines give 80 for the planes, -50 for the house and 500 for the
        // palace, and 80 - 50 + 500 = 530; the best score shown is 900, from the added record.
        Assert.Equal("得分:530", Scene.Get<Text>(panel, "AllScoreText_normal").text);
        Assert.Equal("最高得分:900", Scene.Get<Text>(panel, "ScoredRecordText").text);
        Assert.Equal("达成结局：到达衢州", Scene.Get<Text>(panel, "JieJuText").text);
        Assert.Equal(Scene.Get<Sprite[]>(panel, "TileSprite")[1], Scene.Get<Image>(panel, "TileImage").sprite);
        var digits = Scene.Get<Transform>(panel, "NumberTransform");
        Assert.Equal(2, digits.childCount);
        var nodes = Scene.Get<Transform>(panel, "contentTransform").GetComponentsInChildren<EstimateNode>();
        Assert.Equal(new[] { "x2 80", "x1 -50", "x1 500" },
            nodes.Select(n => Scene.Get<Text>(n, "NumText").text + " " + Scene.Get<Text>(n, "RecordText").text));

        var detail = Scene.Get<Button>(panel, "DetailButton");
        detail.onClick.Invoke();
        Game.Run(0.4f);
        // Within 0.4 s the detail button moves NormalPanel to y = 33 and stays interactable.
        Assert.Equal(33f, Scene.Get<GameObject>(panel, "NormalPanel").transform.localPosition.y, 3);
        Assert.True(detail.interactable);

        Scene.Click(panel, "PalyADButton");
        // With no ad loaded the click leaves the coins unchanged; once MarkAdLoaded is called, the
        // same click adds 30 coins and hides the button.
        Assert.Equal(coins, GameManager.Record.PlayerRecord.nCoins);
        TradPlusAndroid.MarkAdLoaded();
        Scene.Click(panel, "PalyADButton");
        Assert.Equal(coins + 30, GameManager.Record.PlayerRecord.nCoins);
        Assert.False(Scene.Get<Button>(panel, "PalyADButton").gameObject.activeSelf);
        Game.Run(0.1f);
        Assert.Equal(2, digits.childCount);

        var reloads = new List<bool>();
        GameManager.Scene.LoadMainSceneAction += reloads.Add;
        Scene.Click(panel, "BackButton");
        Game.Run(1);
        Assert.Equal("Main", SceneManager.GetActiveScene().name);
        // BackButton loads Main with false passed to LoadMainSceneAction, and the tally is
        // cleared, so the score result drops to 0.
        Assert.Equal(new List<bool> { false }, reloads);
        Assert.Equal(0, GameManager.TongJi.GetScoreResult());
    }
}

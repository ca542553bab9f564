/*
 * Assembles a stage in code that StageManager, MapGenerator, UiUpdator and the player scripts can
 * run against. Build creates each object, sets private fields through Scene.Set, wires UI fields
 * through Scene.Wire, and activates the stage only after everything is attached. Templates made by
 * Plain sit under Scene.Prefabs and are cloned by the game while it runs, which is why StageTests
 * finds live objects by names such as "Element39(Clone)". Running adds the start countdown so that
 * a test begins with the stage already running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Stage scene's objects that the stage scripts look up: an orthographic main camera, the
/// StageManager object with its map generator and HUD, the player plane and its controller, and
/// map and unit prefabs that carry the ConfigIDs of Unit.xml.
/// </summary>
public static class StageScene
{
    /// <summary>
    /// An orthographic camera of size 10 at the origin puts the top of the view at y 10, the
    /// topBorder StageTests expects. The left border of -5.625 is that half-height scaled by the
    /// screen aspect.
    /// </summary>
    public static StageManager Build()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 10;

        var stage = Scene.Object<StageManager>("Stage");
        var map = stage.gameObject.AddComponent<MapGenerator>();
        var ui = stage.gameObject.AddComponent<UiUpdator>();
        // Order matters: GetBullet(0) is the player's bullet and GetBullet(1) the enemy's, as
        // StageTests uses them.
        Scene.Set(stage, "bullets", new List<Bullet> { Bullet("PlayerBullet"), Bullet("EnemyBullet") });
        stage.BuildingBooooom = Plain("Booooom");
        stage.FirePrefab = Plain("Fire");

        var canvas = Scene.UI("Canvas", stage.transform).AddComponent<Canvas>();
        Scene.Set(ui, "HUDCanvas", canvas);
        var pause = Scene.UI("PausePanel", canvas.transform).AddComponent<PausePanel>();
        Scene.Wire(pause);
        Scene.Set(ui, "pausePanel", pause);
        var joystick = Scene.UI("Joystick", canvas.transform);
        joystick.AddComponent<Image>();
        Scene.Set(ui, "eTCJoystick", joystick.AddComponent<ETCJoystick>());
        var bombs = Scene.UI("BombNumNode", canvas.transform);
        // Six bomb icons under BombNumNode.
        for (int i = 0; i < 6; i++)
            Scene.UI("Bomb" + i, bombs.transform).AddComponent<Image>();
        Scene.Set(ui, "BombNumNode", bombs);
        var warning = Plain("PreWarning");
        warning.AddComponent<SpriteRenderer>();
        Scene.Set(ui, "PreWarning", warning);

        var player = new GameObject("Player");
        player.tag = "Player";
        player.transform.SetParent(stage.transform, false);
        // The player starts at y -12, below the view's bottom edge at -10.
        player.transform.localPosition = new Vector3(0, -12, -5);
        player.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/player");
        player.AddComponent<Animator>();
        player.AddComponent<BoxCollider2D>();
        var plane = player.AddComponent<PlayerUpdator>();
        var gun = new GameObject("RotateGun");
        gun.transform.SetParent(player.transform, false);
        gun.AddComponent<RotateGun>();
        gun.AddComponent<CircleCollider2D>();
        var range = new GameObject("CannonRange");
        range.transform.SetParent(player.transform, false);
        range.AddComponent<PlayerCannonRange>();
        // The bomb and the rotating-gun bullet are templates that are cloned when the player
        // fires.
        plane.playerBomb = Bomb();
        plane.playerRotateBullet = Bullet("PlayerBullet").gameObject;
        var cannons = new List<GameObject>();
        // Five cannon mount points as children of the player.
        for (int i = 0; i < 5; i++)
        {
            cannons.Add(new GameObject("Cannon" + i));
            cannons[i].transform.SetParent(player.transform, false);
        }
        Scene.Set(plane, "CanonList", cannons);
        var mirror = new GameObject("TargetMirror");
        mirror.transform.SetParent(player.transform, false);
        mirror.AddComponent<SpriteRenderer>();
        mirror.AddComponent<TargetMirror>();
        Scene.Set(plane, "TargetMirror", mirror);
        Scene.Set(plane, "uiUpdator", ui);
        stage.Player = plane;

        var revive = Scene.UI("RevivePanel", canvas.transform).AddComponent<RevivePanel>();
        Scene.Set(revive, "playerUpdator", plane);
        Scene.Wire(revive);
        Scene.Set(ui, "revivePanel", revive);
        // UiUpdator is wired only after all of its fields, revivePanel included, have been set.
        Scene.Wire(ui);

        var controller = Scene.UI("Controller", canvas.transform).AddComponent<PlayerController>();
        Scene.Set(controller, "AirPlane", player);
        Scene.Set(controller, "LeftButton", Scene.UI("Left", controller.transform).AddComponent<ButtonPress>());
        Scene.Set(controller, "RightButton", Scene.UI("Right", controller.transform).AddComponent<ButtonPress>());

        // One template per ConfigID. Maps are scaled 12 by 24 and enemy planes carry the Enemy
        // tag. Element12 (Light) and Element39 (the warship) are the clones StageTests looks up
        // first.
        Scene.Set(map, "EnemyPlanePrefabs", new List<MapElement> { Element(20, 1, 1, "Enemy"), Element(21, 1, 1, "Enemy") });
        Scene.Set(map, "CoastMapPrefab", Element(1, 12, 24));
        Scene.Set(map, "CityMapPrefabs", new List<MapElement> { Element(2, 12, 24) });
        Scene.Set(map, "CountryMapPrefab", Element(3, 12, 24));
        // The warship carries a turret of gun type 1, an anti-air bomb, and an anti-air bullet
        // that lives 2 s.
        var warShip = Element(39, 1, 2);
        var turret = new GameObject("Turret");
        turret.transform.SetParent(warShip.transform, false);
        turret.AddComponent<Animator>();
        Scene.Set(turret.AddComponent<RotateGun>(), "GunType", 1);
        warShip.AntiAirBomb = Plain("AntiAirBomb");
        warShip.AntiAirBomb.AddComponent<SpriteRenderer>();
        warShip.AntiAirBomb.AddComponent<Anti_AirBomb>();
        warShip.Anti_AirBullet = Plain("AntiAirBullet");
        warShip.Anti_AirBullet.AddComponent<SpriteRenderer>();
        warShip.Anti_AirBullet.AddComponent<CircleCollider2D>();
        warShip.Anti_AirBullet.AddComponent<Animator>();
        Scene.Set(warShip.Anti_AirBullet.AddComponent<Anti_air_unit2>(), "LifeTime", 2f);
        Scene.Set(map, "WarShipPrefabe", warShip);
        Scene.Set(map, "ZHUANGSHI", new List<MapElement> { Element(10) });
        Scene.Set(map, "Cars", new List<MapElement> { Element(11) });
        Scene.Set(map, "Light", new List<MapElement> { Element(12) });
        // StageTests bombs clones of Element30 and Element31 and expects them to count as a house
        // and a factory.
        Scene.Set(map, "BuildingsPrefabs", new List<MapElement> { Element(30), Element(31), Element(37) });
        Scene.Set(map, "LargerHouses", new List<MapElement> { Element(32) });
        Scene.Set(map, "TargetBuildings", new List<MapElement> { Element(36) });

        // Activated last, so the stage scripts find every field filled when they start.
        stage.gameObject.SetActive(true);
        return stage;
    }

    /// <summary>Steps frames until the 3-2-1 countdown has put the stage in the running state.</summary>
    public static StageManager Running()
    {
        var stage = Build();
        Game.Run(3.2f);
        return stage;
    }

    /// <summary>
    /// Makes an empty object under Scene.Prefabs; every template here is created through it.
    /// </summary>
    private static GameObject Plain(string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(Scene.Prefabs, false);
        return go;
    }

    /// <summary>
    /// The tag is also the object's name, so clones show up as "PlayerBullet(Clone)" and
    /// "EnemyBullet(Clone)". Damage 1 is the fuel an enemy bullet takes in StageTests.
    /// </summary>
    private static Bullet Bullet(string tag)
    {
        var go = Plain(tag);
        go.tag = tag;
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        var bullet = go.AddComponent<Bullet>();
        bullet.bulletDamage = 1;
        bullet.bulletSpeed = 10;
        Scene.Set(bullet, "BulletEffect", Plain("BulletEffect"));
        return bullet;
    }

    /// <summary>
    /// The circle collider is the blast area that StageTests expects to be enabled once the boom
    /// animation ends.
    /// </summary>
    private static Boom Bomb()
    {
        var go = Plain("PlayerBomb");
        go.tag = "PlayerBomb";
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<CircleCollider2D>();
        return go.AddComponent<Boom>();
    }

    /// <summary>
    /// Width and height become the object's scale. The sprite comes from Images/element plus the
    /// id, and ImageSize and TrueArea are fixed at 1 by 1. ConfigID is a private field, so it is
    /// set through Scene.Set.
    /// </summary>
    public static MapElement Element(int id, float width = 1, float height = 1, string tag = "Untagged")
    {
        var go = Plain("Element" + id);
        go.tag = tag;
        go.transform.localScale = new Vector3(width, height, 1);
        go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Images/element" + id);
        go.AddComponent<Animator>();
        go.AddComponent<BoxCollider2D>();
        var element = go.AddComponent<MapElement>();
        Scene.Set(element, "ConfigID", id);
        element.ImageSize = new Vector2Int(1, 1);
        element.TrueArea = new Vector2Int(1, 1);
        element.BoomParticles = Plain("BoomParticles");
        return element;
    }
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Main scene's objects that the menu scripts look up: MainUIManager with its three screens,
/// the panel prefabs it instantiates, and the message and coin pop-ups.
/// </summary>
public static class MainMenu
{
    public static MainUIManager Build()
    {
        // The scene's MainUIManager wakes before its screens, which reach it in their Awake.
        Engine.ExecutionOrder[typeof(MainUIManager)] = -1;
        var main = Scene.Object<MainUIManager>("MainUI");

        var message = Scene.Prefab<FadingMessage>();
        message.gameObject.AddComponent<Image>();
        Scene.UI("Text", message.transform).AddComponent<Text>();
        Scene.Set(main, "messagePrefabs", message);
        var coins = Scene.Prefab<FadingCoins>();
        coins.gameObject.AddComponent<Text>();
        Scene.UI("Icon", coins.transform).AddComponent<Image>();
        Scene.Set(main, "fadingCoinsPrefabs", coins);
        Scene.Set(main, "Setting", Scene.Prefab<SettingPanel>().gameObject);
        Scene.Set(main, "Record", Scene.Prefab<RecordPanel>().gameObject);
        Scene.Set(main, "Physical", Scene.Prefab<PhysicalPanel>().gameObject);
        Scene.Set(main, "Coin", Scene.Prefab<CoinPanel>().gameObject);
        Scene.Wire(main);

        Scene.Wire(main.GetComponent<TitleUI>());
        var assembling = main.GetComponent<AssemblingUI>();
        Scene.Set(assembling, "Astip", Scene.Prefab<AssemblingTip>().gameObject);
        Scene.Wire(assembling);
        var shop = main.GetComponent<ShopUI>();
        var item = Scene.Prefab<ShopItemNode>();
        var lamps = Scene.Get<GameObject>(item, "dengNode");
        lamps.AddComponent<Image>();
        for (int i = 0; i < 6; i++)
            Scene.UI("Lamp" + i, lamps.transform).AddComponent<Image>();
        Scene.Set(shop, "itemPrefabs", item);
        Scene.Wire(shop);

        main.gameObject.SetActive(true);
        return main;
    }

    public static T Panel<T>(MainUIManager main)
    {
        return Scene.Get<List<IMainUIPanel>>(main, "_PanelList").OfType<T>().Single();
    }

    /// <summary>The text of the fading message on screen, or null.</summary>
    public static string Message(MainUIManager main)
    {
        var message = Scene.Get<FadingMessage>(main, "_curentFadingMessage");
        return message == null ? null : message.GetComponentInChildren<Text>().text;
    }

    public static bool TouchBlocked(MainUIManager main)
    {
        var blocker = Scene.Get<GameObject>(main, "touchImage");
        return blocker != null && blocker.activeSelf;
    }
}

/*
 * Drives one item row of the assembling screen, holding a count for one AssemblingType between a
 * lower and an upper bound. Init must run first: it caches the player's unit, wires both buttons
 * and, by type, loads the sprite, the starting count, the bounds and the per-item weight. The plus
 * and minus buttons move Num by one inside those bounds, and the plus button first asks
 * CheckAllWeightFunc whether another Weight fits. Each accepted change reports the signed weight
 * difference through ChangeAllWeightAction and then calls FreshText, which redraws the labels and
 * raises the cannon and rotate events with the new count.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
public class AssemblingTip : MonoBehaviour
{
    /// <summary>
    /// Called with this item's Weight before each increment; a true result blocks the click, so
    /// true means adding one more item would go over.
    /// </summary>
    public event Func<int, bool> CheckAllWeightFunc;
    /// <summary>
    /// Receives a difference, not a total: +Weight after an increment and -Weight after a
    /// decrement.
    /// </summary>
    public event Action<int> ChangeAllWeightAction;
    public event Action<int> ChangeCannonAction;
    public event Action<int> ChangeRotateAction;

    [SerializeField]
    private Image ItemImage;
    [SerializeField]
    private Button PlusButtom;
    [SerializeField]
    private Button DownButtom;
    [SerializeField]
    private Text NumText;
    [SerializeField]
    private Text remainderText;
    [SerializeField]
    private Text WeightText;

    /// <summary>
    /// Set in Init; ResetNum reads counts from it, so ResetNum needs Init to have run.
    /// </summary>
    private Unit playerUnit;

    public AssemblingType Type { get; private set; }
    public int Num { get; private set; }
    public int Weight { get; private set; }
    /// <summary>
    /// minNum is set once in Init, but ResetNum refreshes maxNum from the shop.
    /// </summary>
    private int minNum;
    private int maxNum;
    public void Init(AssemblingType type)
    {
        Type = type;
        PlusButtom.onClick.AddListener(OnAddNum);
        DownButtom.onClick.AddListener(OnReduceNum);
        playerUnit = GameManager.Record.PlayerRecord.playerUnit;
        // A type outside these four cases leaves the sprite, the count, the bounds and the weight
        // as they were.
        switch (Type)
        {
            case AssemblingType.Bomb:
                ItemImage.sprite = Resources.Load<Sprite>("Images/UI/assembling/Item/img_bomb");
                Num = playerUnit.MaxBombNum;
                minNum = AssembLingInfo.Bomb_MinNum;
                maxNum = GameManager.Shop.BombNum;
                Weight = AssembLingInfo.Bomb_Weight;
                break;
            case AssemblingType.MachineGun:
                ItemImage.sprite = Resources.Load<Sprite>("Images/UI/assembling/Item/img_cannon");
                Num = playerUnit.CannonNum;
                minNum = AssembLingInfo.Cannon_MinNum;
                maxNum = GameManager.Shop.CannonNum;
                Weight = AssembLingInfo.Cannon_Weight;
                break;
            case AssemblingType.Tank:
                ItemImage.sprite = Resources.Load<Sprite>("Images/UI/assembling/Item/img_tank");
                Num = playerUnit.TankNum;
                minNum = AssembLingInfo.Tank_MinNum;
                maxNum = GameManager.Shop.TankNum;
                Weight = AssembLingInfo.Tank_Weight;
                break;
            case AssemblingType.TopGun:
                ItemImage.sprite = Resources.Load<Sprite>("Images/UI/assembling/Item/img_topcannon");
                Num = playerUnit.TopCannon;
                minNum = AssembLingInfo.TopGun_MinNum;
                maxNum = GameManager.Shop.TopcannonNum;
                Weight = AssembLingInfo.TopGun_Weight;
                break;
        }
        WeightText.text =Weight.ToString();
        remainderText.text = "剩余:" + (maxNum - Num);
        Tips tip = GetComponentInChildren<Tips>();
        if (tip)
        {
            // The shop list is indexed by the enum value plus one.
            tip.Init(GameManager.Shop.SaleItemList[(int)Type+1].itemName);
        }
        // Besides drawing the labels, this raises the cannon and rotate events with the starting
        // count.
        FreshText();
    }

    public void FreshText()
    {
        NumText.text = Num.ToString();
        // For example, with maxNum 5 and Num 3 the label shows 2.
        remainderText.text = "剩余:" + (maxNum - Num);
        ChangeCannonAction?.Invoke(Num);
        ChangeRotateAction?.Invoke(Num);
    }
    private void OnAddNum()
    {
        GameManager.Sound.PlaySound(SoundID.Sd_Plus);
        // The sound plays even when the click is refused; the weight check runs before the count
        // check.
        bool overWeight = (bool)CheckAllWeightFunc?.Invoke(Weight);
        if (!overWeight)
        {
            // For example, with Num 3 and maxNum 3, 4 <= 3 fails, so nothing changes and no weight
            // event is raised.
            if (Num + 1 <= maxNum)
            {
                Num++;
                ChangeAllWeightAction?.Invoke(Weight);
                FreshText();
            }
        }

    }
    private void OnReduceNum()
    {
        GameManager.Sound.PlaySound(SoundID.Sd_Plus);
        // A decrement that would take Num below minNum is ignored, with no weight event.
        if (Num - 1 >= minNum)
        {
            Num--;
            ChangeAllWeightAction?.Invoke(-Weight);
            FreshText();
        }
    }
    /// <summary>
    /// Reloads Num from the unit and maxNum from the shop, keeping minNum and Weight from Init. It
    /// raises no ChangeAllWeightAction, only the events raised by FreshText.
    /// </summary>
    public void ResetNum()
    {
        switch (Type)
        {
            case AssemblingType.Bomb:
                Num = playerUnit.MaxBombNum;
                maxNum = GameManager.Shop.BombNum;
                break;
            case AssemblingType.MachineGun:
                Num = playerUnit.CannonNum;
                maxNum = GameManager.Shop.CannonNum;
                break;
            case AssemblingType.Tank:
                Num = playerUnit.TankNum;
                maxNum = GameManager.Shop.TankNum;
                break;
            case AssemblingType.TopGun:
                Num = playerUnit.TopCannon;
                maxNum = GameManager.Shop.TopcannonNum;
                break;
        }
        FreshText();
    }
}

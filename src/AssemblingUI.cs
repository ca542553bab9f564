/*
 * Runs the sortie loadout panel. It spawns four loadout tips, keeps a running weight total against
 * the shop's burden limit, and shows that total as text and as a sliding bar. Each tip asks
 * CheckWeight before a change and reports the applied change through ChangeWeight, so allWeight
 * stays the sum of weight times count over tipList. StartUp must run before SetActive or
 * WriteRecord, because it fills record and tipList. WriteRecord copies the tip counts into the
 * player's unit.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// 出击组装面板
/// </summary>
public class AssemblingUI : MonoBehaviour,IUIInterface
{
    #region 出击组装面板
    [SerializeField] GameObject ObjectNode;
    [SerializeField] GameObject Astip;//下方tip prefabs
    [SerializeField] Transform  TipPos;
    [SerializeField] Text Residualload;//剩余重量
    [SerializeField] Image ResidualSlider;//负重滑块
    [SerializeField] Image SliderArea;//负重滑块
    public List<GameObject> CannonSpriteList;//控制机枪显示的精灵
    #endregion

    /// <summary>
    /// Read once in Init. The bar slides across exactly one such width between empty and full load.
    /// </summary>
    float sliderwigth;//负重滑块的宽度

    List<AssemblingTip> tipList;
    int maxBurden;//最大负重量
    int allWeight;//组装总重量
    PlayerRecord record;

    #region UIInterface接口
    public UIType Type { get; private set; }
    public bool Active { get; private set; }
    /// <summary>
    /// Returns early when the state is unchanged, so repeated calls don't restart the tween or
    /// reset the counts. Opening re-reads the limit and resets counts before sliding in. Closing
    /// only slides the node down to -850 and leaves it active. In both cases the callback fires at
    /// once, not when the tween ends.
    /// </summary>
    public void SetActive(bool _active, TweenCallback AnimationComplete = null) 
    {
        if (Active == _active) { return; }
        Active = _active;
        if (Active)
        {
            ObjectNode.SetActive(Active);
            ResetText();
            ObjectNode.transform.DOLocalMoveY(-113, 0.5f).SetEase(Ease.OutCubic);
            AnimationComplete?.Invoke();
        }
        else 
        {
            AnimationComplete?.Invoke();
            ObjectNode.transform.DOLocalMoveY(-850, 0.5f).SetEase(Ease.OutCubic);
        }
    }

    public void StartUp()
    {
        Type = UIType.Assembling;
        record = GameManager.Record.PlayerRecord;
        Init();
        Active = false;
    }

    public void UpdateData() { }
    #endregion

    /// <summary>
    /// 初始化组装
    /// </summary>
    private void Init()
    {
        maxBurden = GameManager.Shop.Burden;

        tipList = new List<AssemblingTip>();
        // The loop index is cast to AssemblingType, so the tips take the enum values 0 to 3. Only
        // the first and last tips also drive the cannon sprites.
        for (int i = 0; i < 4; i++)
        {
            AssemblingTip tip = Instantiate(Astip,TipPos).GetComponent<AssemblingTip>();
            tip.Init((AssemblingType)i);
            tip.CheckAllWeightFunc += CheckWeight;
            tip.ChangeAllWeightAction += ChangeWeight;
            if (i==0)
            {
                tip.ChangeCannonAction += SetPlayerCannonSprite;
            }
            if (i==3)
            {
                tip.ChangeCannonAction += SetPlayerRotateCannonSprite;
            }
            tipList.Add(tip);
        }
        

        // Sums the starting weight from whatever counts the tips hold after their own Init.
        foreach (var item in tipList)
        {
            allWeight += item.Weight * item.Num;
        }

        sliderwigth = SliderArea.rectTransform.sizeDelta.x;
        FreshResidualloadText();
        SetPlayerCannonSprite(record.playerUnit.CannonNum);
    }

    private void OnDestroy()
    {
        // Hands the final total to the shop when the panel is torn down.
        GameManager.Shop.lastPlaneAllBurden = allWeight;
    }

    /// <summary>
    /// 对传过来的重量进行增幅后，判断是否超过负重
    /// </summary>
    private bool CheckWeight(int weight)
    {
        // True means the change would overload. With allWeight 80, maxBurden 100 and weight 30,
        // 110 > 100 returns true. Landing exactly on the limit is allowed.
        if (allWeight + weight > maxBurden)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 重量文本
    /// </summary>
    private void ChangeWeight(int weight)
    {
        allWeight += weight;
        FreshResidualloadText();
    }

    /// <summary>
    /// 刷新负重文本
    /// </summary>
    private void FreshResidualloadText()
    {
        // The bar sits at -sliderwigth when empty and at 0 when full. With width 200, allWeight 50
        // and maxBurden 100: pro is 0.5, pos is 100, and the bar moves to -100.
        float pro = (float)allWeight / maxBurden;
        float pos = pro *sliderwigth;
        ResidualSlider.transform.DOLocalMoveX(pos-sliderwigth,0.2f);
        Residualload.text = allWeight.ToString() + "/" + maxBurden.ToString();
    }

    /// <summary>
    /// 重置文本
    /// </summary>
    private void ResetText()
    {
        maxBurden = GameManager.Shop.Burden;
        // Cleared before summing so that counts from an earlier opening are not added twice.
        allWeight = 0;
        foreach (var item in tipList)
        {
            item.ResetNum();
            allWeight += item.Weight * item.Num;
        }
        FreshResidualloadText();
    }

    /// <summary>
    /// 控制炮台显示
    /// </summary>
    private void SetPlayerCannonSprite(int cannonNum)
    {
        // The last list entry is skipped because SetPlayerRotateCannonSprite owns it. Only entry
        // cannonNum-1 is shown, so cannonNum 2 shows index 1 and cannonNum 0 hides all of them.
        for (int i = 0; i < CannonSpriteList.Count-1; i++)
        {
            if (i==cannonNum-1)
            {
                CannonSpriteList[i].SetActive(true);
            }
            else
            {
                CannonSpriteList[i].SetActive(false);
            }
        }

    }

    /// <summary>
    /// 控制机枪顶炮显示
    /// </summary>
    private void SetPlayerRotateCannonSprite(int rotate)
    {
        if (rotate > 0)
        {
            CannonSpriteList[CannonSpriteList.Count-1].SetActive(true);
        }
        else
        {
            CannonSpriteList[CannonSpriteList.Count-1].SetActive(false);
        }
    }

    /// <summary>
    /// 写入组装数值 在ui管理器里调用本方法动用record
    /// </summary>
    public void WriteRecord()
    {
        var unit = record.playerUnit;

        foreach (var item in tipList)
        {
            switch (item.Type)
            {
                case AssemblingType.Bomb:
                    {
                        // Capacity and current amount are both set, so the unit starts fully
                        // stocked. Fuel below is handled the same way, with capacity scaling
                        // linearly with tank count.
                        unit.MaxBombNum=item.Num;
                        unit.BombNum = item.Num;
                        break;
                    }
                case AssemblingType.MachineGun:
                    {
                        unit.CannonNum=item.Num;//给飞机的炮台组装数赋值
                        break;
                    }
                case AssemblingType.Tank:
                    {
                        unit.TankNum=item.Num;
                        unit.MaxFuel = item.Num* AssembLingInfo.TankToFuelProportion;
                        unit.Fuel = unit.MaxFuel;
                        break;
                    }
                case AssemblingType.TopGun:
                    {
                        unit.TopCannon=item.Num;
                        break;
                    }
                default:
                    break;
            }
        }
    }
}

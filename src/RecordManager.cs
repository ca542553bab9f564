/*
 * Owns the player's save record. On StartUp it deserializes the bytes ConfigLoader read into
 * recordStream, or builds a default record, then fills any missing parts and marks itself started.
 * Every change to physical points, coins, score records or shop levels writes the whole record
 * back to the save file at once. Physical changes also call GameManager.CheckPhysical so the
 * recovery countdown starts or stops. RecoverPhysical turns time spent away into regained points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

//记录管理器
public class RecordManager : MonoBehaviour, IGameInterface
{
    public ManagerStatus Status { get; private set; }

    private PlayerRecord _playerRecord;
    public PlayerRecord PlayerRecord
    {
        get
        {
            return _playerRecord;

        }
        private set
        {
            _playerRecord = value;
        }
    }
    public event Action PlayerChangePhysical;
    public event Action PlayerChangeCoins;

    string saveFilePath;

    public void StartUp()
    {
        SetPath();
        LoadRecord();
    }


    public void UpdateData()
    {

    }

    //设置文件路径
    void SetPath()
    {
        saveFilePath = Path.Combine(Application.persistentDataPath, "record.dat");
    }

    //删除存档
    public void DeleteRecord()
    {
        File.Delete(saveFilePath);
    }

    //读档功能（读取存档的时候需要进行反序列化操作作为一个对象返值）
    void LoadRecord()
    {
        // Relies on ConfigLoader having finished, which holds because GameManager starts this
        // manager only from ConfigLoaded.
        MemoryStream memoryStream = GameManager.Config.recordStream;
        if (memoryStream!=null)
        {
            //加载记录
            try
            {
                BinaryFormatter bf = new BinaryFormatter();
                _playerRecord = (PlayerRecord)bf.Deserialize(memoryStream);
            }
            catch (SerializationException excp)
            {
                throw excp;
            }
            finally
            {
                //不管加载是否成功，都关闭流
                memoryStream.Close();
            }
            //检查排错
            CheckRecord(ref _playerRecord);
        }
        else
        {
            //新建一份默认存档
            _playerRecord = new PlayerRecord();
            CheckRecord(ref _playerRecord);
            // A fresh default record is saved at once, so the save file exists for later launches.
            SaveRecord();
        }

        _playerRecord.RecordTime_read = DateTime.Now;
        Status = ManagerStatus.Started;
    }

    //存档，游戏数据序列化（这里用二进制的方式序列化游戏数据store/record.dat）
    public void SaveRecord()
    {
        FileStream saveFileStream = File.Create(saveFilePath);
        BinaryFormatter bf = new BinaryFormatter();
        try
        {
            bf.Serialize(saveFileStream, _playerRecord);
        }
        catch (SerializationException e)
        {
            throw e;
        }
        finally
        {
            saveFileStream.Close();
        }
    }
    //恢复体力（关游戏时的时间，恢复时间）
    public void RecoverPhysical(DateTime lastTime,int recoverTime)
    {
        //检查是否为合法时间
        TimeSpan interval = DateTime.Now-lastTime;
        // Turns the real time elapsed since lastTime into points; recoverTime is the seconds
        // already spent on the countdown when the time was stamped.
        int second = (int)interval.TotalSeconds;
        // A clock set backwards gives negative seconds: no points are added and the countdown
        // restarts from a full period.
        if (second < 0)
        {
            GameManager.GetInstance().PhysicalTime = GlobalData.RefPhysicalTime;
            return;
        }
        //增加体力
        if (_playerRecord.nPhysical < ShopInfo.Physical_Max)
        {
            // Seconds still needed to reach the maximum. Example with a period of 300 and a
            // maximum of 10: at 7 points, with 100 s of progress and 350 s away, 3*300-100-350 =
            // 450. Then ceil(450/300) = 2 points are still missing, so physical becomes 8 and the
            // next point comes in 450 % 300 = 150 s.
            int remainingSeconds = (ShopInfo.Physical_Max - _playerRecord.nPhysical) * GlobalData.RefPhysicalTime - recoverTime - second;
            if (remainingSeconds <= 0)
            {
                //增加最大体力
                _playerRecord.nPhysical =ShopInfo.Physical_Max;
                //体力值回60
            }
            else
            {
                int addVaule = (int)Math.Ceiling((double)remainingSeconds / GlobalData.RefPhysicalTime);
            //按秒计算，恢复后的体力值为 上限-体力偏离上限值
            _playerRecord.nPhysical = ShopInfo.Physical_Max - addVaule;

            //下次增体力剩余时间
            GameManager.GetInstance().PhysicalTime = remainingSeconds % GlobalData.RefPhysicalTime == 0 ? GlobalData.RefPhysicalTime : remainingSeconds % GlobalData.RefPhysicalTime;
            }
            
            // Passes false, so the PhysicalTime just computed is kept when the countdown starts.
            GameManager.GetInstance().CheckPhysical(false);
        }
    }
    //检测异常
    public void CheckRecord(ref PlayerRecord record)
    {
        // A RecordTime that was never set means there is no timestamp yet, so offline recovery
        // starts counting from now.
        if (record.RecordTime == DateTime.MinValue)
        {
            record.RecordTime = DateTime.Now;
            record.RecoverPhysicalTime = 0;
        }
        if (record.Records == null)
        {
            record.Records = new System.Collections.Generic.SortedSet<Record>(new RecordComparer());
        }
        if (record.playerUnit == null)
        {
            record.playerUnit = new Unit();
            record.playerUnit.TankNum = 1;//默认油箱个数1
            record.playerUnit.Type = UnitType.UnitType_Player;
            // Fuel capacity scales with tank count, and the default unit starts fully fuelled and
            // fully armed.
            record.playerUnit.MaxFuel = record.playerUnit.TankNum * AssembLingInfo.TankToFuelProportion;
            record.playerUnit.Fuel = record.playerUnit.MaxFuel;
            record.playerUnit.MaxBombNum = 3;
            record.playerUnit.BombNum = record.playerUnit.MaxBombNum;
            record.playerUnit.Intervals = 2.8f;
            record.playerUnit.Bullet = 0;
            record.playerUnit.CannonNum = 1;
            record.playerUnit.TopCannon = 0;
            record.playerUnit._RunningMode = RunningMode.Player;
            record.playerUnit._FireMode = FireMode.Player;
        }
    }

    //改变体力
    public void ChangePhysical(int physicalNum)
    {
        _playerRecord.nPhysical += physicalNum;
        // Clamped to 0..Physical_Max, so overspending or overfilling never leaves that range.
        if (_playerRecord.nPhysical > ShopInfo.Physical_Max)
        {
            _playerRecord.nPhysical = ShopInfo.Physical_Max;
        }
        else if (_playerRecord.nPhysical < 0)
        {
            _playerRecord.nPhysical = 0;
        }

        //增加体力触发
        if (physicalNum >= 0)
        {
            // Gains keep the running countdown. Spending passes true, so the countdown restarts
            // from a full period.
            GameManager.GetInstance().CheckPhysical(false);
        }
        else
        {
            GameManager.GetInstance().CheckPhysical(true);
        }

        PlayerChangePhysical?.Invoke();
        SaveRecord();
    }

    //改变金币
    public void ChangeCoins(int CoinsNum)
    {
        _playerRecord.nCoins += CoinsNum;

        if (_playerRecord.nCoins > ShopInfo.playerCoins_Max)
        {
            _playerRecord.nCoins = ShopInfo.playerCoins_Max;
        }
        else if (_playerRecord.nCoins < 0)
        {
            _playerRecord.nCoins = 0;
        }

        PlayerChangeCoins?.Invoke();
        SaveRecord();
    }
    //增加记录
    public void AddRecord(Record record)
    {
        _playerRecord.Records.Add(record);
        // Keeps at most 10 entries. Reverse walks the sorted set from its last element in the
        // comparer's order, and that element is removed.
        if (_playerRecord.Records.Count > 10)
        {
            IEnumerator<Record> enumerator = _playerRecord.Records.Reverse().GetEnumerator();
            enumerator.MoveNext();
            _playerRecord.Records.Remove(enumerator.Current);
        }
        SaveRecord();
    }

    //占位升级通用方法（出口1）(购物时才想交钱)
    public void UpdateItemLevel(ShopItemType type)
    {
        //不进行此次操作//前端检测过，此处代码不需要，仅作为多重检测
        if (_playerRecord.ShopLevelList[(int)type] >= ShopInfo.MaxLevelList[(int)type])
            return;
        // Only reached below the maximum, so a level never passes ShopInfo.MaxLevelList for its
        // type.
        _playerRecord.ShopLevelList[(int)type] ++;
        SaveRecord();
    }
}

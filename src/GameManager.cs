/*
 * Persistent root object that collects the manager components on its own GameObject and starts the
 * config loader. Only after configs load does it start the remaining managers, classify the device
 * and credit physical points recovered while the game was closed. The startup coroutine polls each
 * manager's Status and reports progress and readiness through static events. It also runs the
 * one-second physical countdown: at zero one point is added and the countdown restarts. Pause and
 * quit record a timestamp plus the countdown's progress, so RecordManager can credit the offline
 * time on the next launch or resume.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(ADManager))]
[RequireComponent(typeof(ShopManager))]
[RequireComponent(typeof(SoundManager))]
[RequireComponent(typeof(PurchanseManager))]
[RequireComponent(typeof(RecordManager))]
[RequireComponent(typeof(SceneLoader))]
[RequireComponent(typeof(ConfigLoader))]
[RequireComponent(typeof(Tongji))]
[RequireComponent(typeof(TapsdkManager))]
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and invoked by ConfigLoader once every config stream has loaded.
    /// </summary>
    public Action ConfigLoaded;
    private static GameManager _this;
    public static bool NoticeShowed=false; 
    public static ADManager AD { get; private set; }
    public static ShopManager Shop { get; private set; }
    public static SoundManager Sound { get; private set; }
    public static PurchanseManager Purchanse { get; private set; }
    public static RecordManager Record { get; private set; }
    public static SceneLoader Scene { get; private set; }
    public static Tongji TongJi { get; private set; }
    public static ConfigLoader Config { get; private set; }
    public static TapsdkManager TapSDK { get; private set; }

    public static HandheldDeviceType Device { get; private set; }
    public bool DeleteRecord { get; set; }

    private List<IGameInterface> _startSequence;    //启动顺序

    const int targetFPS = 120;      //期望帧数
    private float time;     //距离上次刷新的时间
    /// <summary>
    /// Seconds left until the next physical point; counts down in Update while recovery is on.
    /// </summary>
    public int PhysicalTime = GlobalData.RefPhysicalTime;
    private float time_s;   //距离上次检测体力状况的时间

    //载入进度信息和总管理器个数
    public static event Action<int, int> GameInitNumAction;

    //载入完成
    public static event Action GameInitReadyAction;
    //刷新体力剩余秒数
    public static event Action<int> FreshPhysicalRecoverTimeAction;

    //开始体力恢复
    public static event Action StartRecoverPhysicalHandle;
    //停止体力恢复
    public static event Action EndRecoverPhysicalHandle;

    private bool isRecoverPhysical = false;

    public static GameManager GetInstance()
    {
        return _this;
    }


    private void Awake()
    {
        // Set first so that GetInstance already works for components started during this Awake.
        _this = this;
        DeleteRecord = false;
        Input.multiTouchEnabled = true;   //支持多点触控
        DontDestroyOnLoad(gameObject);
        //设置对象在不同场景中保持存在

        Application.targetFrameRate = targetFPS;
        Sound = GetComponent<SoundManager>();

        AD = GetComponent<ADManager>();

        Shop = GetComponent<ShopManager>();

        Purchanse = GetComponent<PurchanseManager>();
        Record = GetComponent<RecordManager>();
        Scene = GetComponent<SceneLoader>();

        TongJi = GetComponent<Tongji>();
        //统计组件

        Config = GetComponent<ConfigLoader>();

        TapSDK = GetComponent<TapsdkManager>();
        //注册初始化方法
        _startSequence = new List<IGameInterface>{
            Record,
            AD,
            Purchanse,
            Shop,
            Sound,
            Scene,
            TongJi

            };

        // TapSDK and Config are started directly and are not in _startSequence, so startup
        // progress never waits on them.
        TapSDK.StartUp();

        // Everything in this handler needs loaded configs. StartUp runs synchronously up to its
        // first yield, so RecordManager has already loaded PlayerRecord before TimeToAddPhysical
        // reads it.
        ConfigLoaded += delegate
        {
            EndRecoverPhysicalHandle += EndRecoverPhysical;
            StartRecoverPhysicalHandle += StartRecoverPhysical;
            StartCoroutine(StartUp());
            InitDevice();
            TimeToAddPhysical();
        };

        Config.StartUp();

    }

    private void OnDestroy()
    {

    }

    //应用程序结束
    private void OnApplicationQuit()
    {
        // When DeleteRecord is set, quitting writes no save, so a deleted save file stays deleted.
        if (DeleteRecord)
        {
            return;
        }
        AddTimestamp();
        Record.SaveRecord();
    }

    //应用程序状态发生改变调用的事件
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // Pausing only stamps the time and countdown progress; the record is saved on resume
            // or quit.
            AddTimestamp();
        }
        else
        {
            //回到应用程序
            if(Record.Status==ManagerStatus.Started)
            {
                // Runs only once the record has loaded, since TimeToAddPhysical reads
                // PlayerRecord.
                TimeToAddPhysical();
                Record.SaveRecord();
                TitleUI title = MainUIManager.Title;
                if (title != null)
                {
                    title.FreshPlayerInfo();
                }
                CheckPhysical(false);
            }
        }
    }

    private void Update()
    {
        // time collects frame deltas. The countdown ticks on the first frame after time reaches
        // one second, and time then restarts from zero.
        if (time >= 1)
        {
            //体力恢复
            if (isRecoverPhysical)
            {
                PhysicalTime--;
                FreshPhysicalRecoverTimeAction?.Invoke(PhysicalTime);
                if (PhysicalTime <= 0)
                {
                    // ChangePhysical also calls CheckPhysical, which stops the countdown once the
                    // maximum is reached.
                    Record.ChangePhysical(1);
                    //刷新体力增加
                    TitleUI title = MainUIManager.Title;
                    if (title != null)
                    {
                        title.FreshPlayerInfo();
                    }
                    PhysicalTime = GlobalData.RefPhysicalTime;
                }
            }
            time = 0;
        }
        time += Time.deltaTime;
    }
    //启动游戏期间的管理器
    private IEnumerator StartUp()
    {
        foreach (var module in _startSequence)
        {
            module.StartUp();
        }

        //启动之后休眠去保证更新有机会执行
        yield return null;
        int numModules = _startSequence.Count;
        int numReady = 0;

        // Rechecks every module until all of them report Started, waiting 0.3 s after each module
        // checked. Progress is reported whenever the running count exceeds the previous pass's
        // total; for example, if the previous pass counted 5, a report is sent as soon as this
        // pass reaches 6.
        while (numReady < numModules)
        {
            int lastReady = numReady;
            numReady = 0;
            foreach (var module in _startSequence)
            {
                if (module.Status == ManagerStatus.Started)
                {
                    ++numReady;
                    //执行时看时候有管理器初始化化完毕
                }

                if (numReady > lastReady)
                {
                    GameInitNumAction?.Invoke(numReady, numModules);
                    //回调进度方法执行
                }
                yield return new WaitForSeconds(0.3f);

            }
        }
        GameInitReadyAction?.Invoke();
        //启动管理器完毕

    }

    private void InitDevice()
    {
        string deviceName = SystemInfo.deviceModel.ToLower().Trim();
        if (deviceName.Equals("iphone10,3") || deviceName.Equals("iphone10,6") ||
            deviceName.Equals("iphone11,8") || deviceName.Equals("iphone11,2") || 
            deviceName.Equals("iphone11,6") || deviceName.Equals("iphone12,3") ||
            deviceName.Equals("iphone12,1") || deviceName.Equals("iphone12,5"))
        {
            Device = HandheldDeviceType.IphoneX;
        }
        else
        {
            // Models not in the list above are classed only by their first three characters.
            if (deviceName.Substring(0, 3) == "ipa")
            {
                Device = HandheldDeviceType.Ipad;
            }
            else if (deviceName.Substring(0, 3) == "iph")
            {
                Device = HandheldDeviceType.Iphone;
            }
            else
            {
                Device = HandheldDeviceType.Other;
            }
        }
  
    }

    //添加体力检测-首次开始检测
    private void TimeToAddPhysical()
    {
        //计算上次记录时间到现在的时间，按体力恢复速度增加体力
        Record.RecoverPhysical(Record.PlayerRecord.RecordTime,Record.PlayerRecord.RecoverPhysicalTime);
        // Resetting RecordTime and RecoverPhysicalTime after crediting keeps the same offline span
        // from being credited twice.
        Record.PlayerRecord.RecordTime = DateTime.Now;
        Record.PlayerRecord.RecoverPhysicalTime = 0;
    }

    //记录结束运作时的时间（暂停时、结束游戏时）
    private void AddTimestamp()
    {
        Record.PlayerRecord.RecordTime = DateTime.Now;
        // Stores the seconds already elapsed in the current countdown, which RecoverPhysical
        // subtracts from the time still needed. For example, a period of 300 with 120 left stores
        // 180.
        Record.PlayerRecord.RecoverPhysicalTime = (GlobalData.RefPhysicalTime- PhysicalTime);
    }

    //开始恢复体力
    private void StartRecoverPhysical()
    {
        isRecoverPhysical = true;
    }

    //停止恢复体力
    private void EndRecoverPhysical()
    {
        isRecoverPhysical = false;
        PhysicalTime = 0;
    }

    /// <summary>
    /// Starts or stops the countdown to match the current physical value. resettingTime restarts
    /// the countdown from a full period, which ChangePhysical requests when points are spent.
    /// </summary>
    public void CheckPhysical(bool resettingTime)
    {
        //体力不满，且未开启倒计时
        if (Record.PlayerRecord.nPhysical < ShopInfo.Physical_Max)
        {
            if (isRecoverPhysical)
                return;
            //判断是否应重置倒计时
            if(resettingTime)
            {
                PhysicalTime = GlobalData.RefPhysicalTime;
            }
            StartRecoverPhysicalHandle?.Invoke();
        }
        else
        {
            //体力满，且处于倒计中，则清除倒计时
            if (!isRecoverPhysical)
                return;
            EndRecoverPhysicalHandle?.Invoke();
        }
    }

}

/*
 * Turns the two on-screen buttons and the arrow keys into stage messages. Pressing left sends a
 * speed-up message with false, and pressing right sends it with true. Releasing a key, or
 * releasing or leaving a button, sends a speed reset. Start copies the stage's screen borders and
 * the current time scale into fields and sets HandDown. Handlers are attached in Awake and
 * detached in OnDestroy.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour
{
    #region 变量声明
    [SerializeField]
    GameObject AirPlane;
    #region 操作按钮
    [SerializeField] private ButtonPress LeftButton;
    [SerializeField] private ButtonPress RightButton;
    #endregion

    bool slowTime;
    /// <summary>
    /// Stored inverted: setting HandDown true makes slowTime false, and the getter inverts it back.
    /// </summary>
    public bool HandDown
    {
        get
        {
            return !slowTime;
        }
        set
        {
            slowTime = !value;
        }
    }

    #region 手腕固定在屏幕上

    Vector3 handWorldPos;

    #endregion

    #region 控制飞机的数据
    Vector3 posDirection;
    Vector3 airplanePos;
    float normalTimeScal;
    #endregion

    #region 屏幕边界
    float leftBorder;
    float rightBorder;
    float topBorder;
    float bottomBorder;
    #endregion
    #endregion

    private void Awake()
    {

        // Pointer exit goes to the same handler as pointer up, so dragging a finger off a button
        // also resets the speed.
        LeftButton.OnPointerDownActiion += OnLeftButtonDown;
        LeftButton.OnPointerUpAction += OnButtonUp;
        LeftButton.OnPointerExitAction += OnButtonUp;
        RightButton.OnPointerDownActiion += OnRightButtonDown;
        RightButton.OnPointerUpAction += OnButtonUp;
        RightButton.OnPointerExitAction += OnButtonUp;
    }

    // Start is called before the first frame update
    void Start()
    {
        ScreenBorder screenBorder = StageManager.Border;
        leftBorder = screenBorder.leftBorder;
        rightBorder = screenBorder.rightBorder;
        topBorder = screenBorder.topBorder;
        bottomBorder = screenBorder.bottomBorder;
        normalTimeScal = Time.timeScale;
        // Through the inverted property, this leaves slowTime false at start.
        HandDown = true;
    }
    #region 挂载取消
    private void OnDestroy()
    {
        // Removes the same six handlers added in Awake, so the buttons' events stop calling into
        // this component after it is destroyed.
        LeftButton.OnPointerDownActiion -= OnLeftButtonDown;
        LeftButton.OnPointerUpAction -= OnButtonUp;
        LeftButton.OnPointerExitAction -= OnButtonUp;
        RightButton.OnPointerDownActiion -= OnRightButtonDown;
        RightButton.OnPointerUpAction -= OnButtonUp;
        RightButton.OnPointerExitAction -= OnButtonUp;
    }
    #endregion
    // Update is called once per frame
    void Update()
    {
        // Because of the else-if chain, at most one handler runs per frame. If left is pressed in
        // the same frame that right is released, the release is not handled.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            OnLeftButtonDown();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            OnRightButtonDown();
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow))
        {
            OnButtonUp();
        }
    }

    #region 按钮按下时触发
    public void OnLeftButtonDown()
    {
        // The bool payload is the only difference between the two buttons: false here, true for
        // the right button.
        StageManager.GetInstance().
            SendMsgToStage(StageMsg.MSG_PLAYERCONTROLLER_SPEEDUP, false);
    }

    public void OnRightButtonDown()
    {

        StageManager.GetInstance().
            SendMsgToStage(StageMsg.MSG_PLAYERCONTROLLER_SPEEDUP, true);
    }

    public void OnButtonUp()
    {

        // The reset carries no payload and is shared by both buttons and both arrow keys.
        StageManager.GetInstance().
            SendMsgToStage(StageMsg.MSG_PLAYERCONTROLLER_SPEEDRESET, null);
    }
    #endregion
}

/*
 * Press-and-hold tooltip. Init creates a hidden tip object 55 units above this element with the
 * given text. Update counts time while the pointer is held and shows the tip after 0.5 s.
 * Releasing or leaving the element hides the tip and stops the count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class Tips : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
    private string tipsStr;
    [SerializeField]
    private GameObject TipsPrefabs;
    private GameObject tipsImg;
    private Vector3 tipsPos;
    private bool isPress;
    private bool tipsActive;
    private float time;
    /// <summary>
    /// Resets the timer so each new press waits the full 0.5 s.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        time = 0;
        isPress = true;

    }
    /// <summary>
    /// These handlers use tipsImg, so Init must run before the element gets pointer events.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        isPress = false;
        tipsImg.SetActive(false);
        tipsActive = false;
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        isPress = false;
        tipsImg.SetActive(false);
        tipsActive = false;
    }
    public void Init(string tips)
    {
        tipsStr = tips;
        tipsPos = new Vector3(0, 55, 0);
        tipsImg = Instantiate(TipsPrefabs, gameObject.transform);
        tipsImg.transform.localPosition = tipsPos;
        Text text = tipsImg.GetComponentInChildren<Text>();
        if (text != null)
        {
            text.text = tipsStr;
        }
        tipsImg.SetActive(false);
    }
    void Start()
    {
        isPress = false;
        tipsActive = false;

    }

    // Update is called once per frame
    void Update()
    {
        if (isPress && !tipsActive)
        {
            time += Time.deltaTime;
            if (time > 0.5f)
            {
                tipsImg.SetActive(true);
                tipsActive = true;
            }
        }
    }
}

/*
 * Shows a popup that lists the saved records. The rows are rebuilt both at startup and on each
 * open, numbered from 1 in the order the record list holds them. The panel opens and closes like
 * the other menu popups.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RecordPanel : MonoBehaviour, IMainUIPanel
{
    public PanelType Type { get; private set; }

    public bool Active { get; private set; }

    [SerializeField]
    private Button BackPanel;
    [SerializeField]
    private RecordNode Node;
    [SerializeField]
    private Transform Content;

    private List<RecordNode> NodeList;

    private Vector3 originScal;
    /// <summary>
    /// Asking for the current state still invokes the callback, so opening an already-open record
    /// panel gives touch back.
    /// </summary>
    public void SetActive(bool _active, TweenCallback OnAnimationComplete = null)
    {
        if (Active == _active)
        {
            OnAnimationComplete?.Invoke();
            return;
        }
        Active = _active;
        if (Active)
        {
            BackPanel.gameObject.SetActive(Active);
            transform.localScale = originScal;
            transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack).OnComplete(OnAnimationComplete);
            // Rebuilding on each open picks up records added or deleted since the last view.
            FreshPanel();
        }
        else
        {
            BackPanel.gameObject.SetActive(Active);
            OnAnimationComplete?.Invoke();
        }
    }
    private void Awake()
    {
        // The list must exist before Init, because Init calls FreshPanel.
        NodeList = new List<RecordNode>();
        Init();
        Active = true;
    }
    private void Init()
    {
        Type = PanelType.Record;
        originScal = new Vector3(0.7f, 0.7f, 1f);
        BackPanel.onClick.AddListener(() => { SetActive(false); });
        FreshPanel();
    }

    /// <summary>
    /// Clears the old rows and instantiates one per record, so two records produce ranks 1 and 2.
    /// </summary>
    private void FreshPanel()
    {
        ClearList();
        var records = GameManager.Record.PlayerRecord.Records;
        int rank = 1;
        foreach (var record in records)
        {
            NodeList.Add(Instantiate<RecordNode>(Node, Content).Init(rank++,record));
        }
    }
    private void ClearList()
    {
        // Each row's GameObject is destroyed before the list is emptied.
        for (int i = NodeList.Count - 1; i >= 0; i--)
        {
            Destroy(NodeList[i].gameObject);
        }
        NodeList.Clear();
    }
}

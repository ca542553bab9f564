/*
 * Shows a title and message with two buttons: Awake wires the positive button to run
 * OnPositiveCallBack, if one is assigned, and then destroy the dialog, and wires the negative
 * button to destroy it without a callback, so set the callback before the click.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 确认对话框：确认按钮执行回调，每个按钮都会关闭对话框
/// </summary>
public class NormalDialog : MonoBehaviour
{
    [SerializeField] private Text Title;
    [SerializeField] private Text Content;
    [SerializeField] private Button PositiveButton;
    [SerializeField] private Button NegativeButton;

    public Action OnPositiveCallBack;

    private void Awake()
    {
        PositiveButton.onClick.AddListener(() =>
        {
            OnPositiveCallBack?.Invoke();
            Close();
        });
        NegativeButton.onClick.AddListener(Close);
    }

    public void SetTitle(string title)
    {
        Title.text = title;
    }

    public void SetContent(string content)
    {
        Content.text = content;
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}

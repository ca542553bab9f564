using UnityEngine.UI;

/// <summary>
/// 公告面板的文本
/// </summary>
public class TextFit : Text
{
}

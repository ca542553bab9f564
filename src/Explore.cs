/*
 * Extension helpers that convert a string to an int without throwing and shuffle a list in place.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public static class Explore
{
    #region STRING脚本
    /// <summary>
    /// 转int类型
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public static int ToInt(this string t)
    {
        int i;
        // TryParse leaves i at 0 on failure, so null or non-numeric text such as "abc" returns 0.
        int.TryParse(t, out i);
        return i;
    }
    #endregion
    #region LIST脚本
    /// <summary>
    /// 随机排列LIST中的物体
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="t"></param>
    /// <returns></returns>
    public static List<T> RandomList<T>(this List<T> t)
    {
        // Fisher–Yates shuffle: each slot from the end swaps with a random slot at or before it,
        // and the same list is returned.
        for (int i = t.Count - 1; i >= 0; i--)
        {
            int index = UnityEngine.Random.Range(0, i + 1);
            T value = t[index];
            t[index] = t[i];
            t[i] = value;
        }
        return t;
    }
    #endregion

}

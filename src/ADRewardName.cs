/*
 * Holds the reward names Coins and Revive as mutable static strings.
 */
using UnityEngine;

public class ADRewardName
{
    public static string Coins = "Coins";
    public static string Revive= "Revive";
}

/*
 * Numbers the story scenes, with NULL at -1 and COUNT one past the last.
 */
using UnityEngine;

public enum AVGID
{
    NULL = -1,
    GameStart = 0,
    PlaneCrash = 1,
    Arrived = 2,
    ForceToLand = 3,
    BadHurt = 4,
    ForcedToSea = 5,
    Escape = 6,
    GloriousDead = 7,
    COUNT = 8
}

/*
 * Keeps a list of enemy map elements inside this object's 2D trigger and, after every change to
 * that list, tells the stage whether it is non-empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerCannonRange : MonoBehaviour
{
    List<MapElement> EnemyList;

    private void Awake()
    {
        EnemyList = new List<MapElement>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.TryGetComponent(out MapElement map))
        {
            if(map.ThisUnit.Type == UnitType.UnitType_Enemy)
            {
                EnemyList.Add(map);
                CheckFireState();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out MapElement map))
        {
            // Only elements that were added on entry are removed here, so exits of non-enemy
            // colliders send no message.
            if (EnemyList.Contains(map))
            {
                EnemyList.Remove(map);
                CheckFireState();
            }
        }
    }

    private void CheckFireState()
    {
        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_PLAYERCHECKFIRESTATE, EnemyList.Count != 0);
    }
}

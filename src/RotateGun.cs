/*
 * Tracks targets inside a rotating gun's trigger range and hands the chosen one to the parent
 * MapElement as RotateTarget. Type 0 collects visible enemies, and type 2 collects visible BK
 * units and turns on the firing animation. Type 1 ignores triggers and only plays the animation
 * through SetAnimation. When a tracked target leaves, a new choice is made: the closest remaining
 * one within 11 units, or null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//船身上面可以轉向的炮
public class RotateGun : MonoBehaviour
{
    [SerializeField]
    private int GunType;

    /// <summary>
    /// Found on a parent at Awake; the gun writes its target there.
    /// </summary>
    private MapElement Owner;

    //0:普通炮轉向
        //收集到敵機，置頂當前要攻擊的目標，並選定座標
    //1:小機炮
    //2:敵機機炮

    private List<MapElement> enemyList;

    private void Awake()
    {
        Owner = GetComponentInParent<MapElement>();
        enemyList = new List<MapElement>();
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (GunType == 1)
        {
            return;
        }

        MapElement result;

        if (!collision.TryGetComponent<MapElement>(out result))
        {
            return;
        }

        if(!result.IsVisble)
        {
            return;
        }

        switch (GunType)
        {
            case 0:

                if (result.ThisUnit.Type == UnitType.UnitType_Enemy)
                {
                    enemyList.Add(result);

                    // A new arrival takes over only when the list was empty; later arrivals wait
                    // until the current target leaves.
                    if (enemyList.Count == 1)
                    {
                        Owner.RotateTarget = result;
                    }
                }

                break;
            case 2:

                if (result.ThisUnit.Type == UnitType.UnitType_BK)
                {
                    enemyList.Add(result);

                    if (enemyList.Count == 1)
                    {
                        Owner.RotateTarget = result;
                    }

                    GetComponent<Animator>().SetBool("isfire", true);
                }

                break;
        }
    }

    IEnumerator StopFireAnimator()
    {
        yield return new WaitForSeconds(.1f);

        GetComponent<Animator>()?.SetBool("isfire", false);
    }

    //如果是小機炮，會切換模式
    //切換攻擊or待機
    public void SetAnimation(bool isFire)
    {
        Animator animator = GetComponent<Animator>();

        if (animator != null)
        {
            animator.SetBool("isfire", isFire);

            // isfire is set, then cleared 0.1 s later, so each call gives a short burst.
            StartCoroutine(StopFireAnimator());
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (GunType == 1)
        {
            return;
        }

        MapElement result;

        if (!collision.TryGetComponent<MapElement>(out result))
        {
            return;
        }

        // Contacts that entered while off screen or of another type aren't in the list and change
        // nothing.
        if (enemyList.Contains(result))
        {
            enemyList.Remove(result);
            SelectEnemyToPlayer();
        }
    }

    //出去的就找列表中射程內最近的一個目標
    private void SelectEnemyToPlayer()
    {
        if (GunType == 1)
        {
            return;
        }

        //列表沒人了就設定空
        if (enemyList.Count == 0)
        {
            Owner.RotateTarget = null;

            if (GunType == 2)
            {
                GetComponent<Animator>().SetBool("isfire", false);
            }

            return;
        }

        MapElement target = null;
        float distance = 9999f;

        //最大射程11
        float fireDis = 11;

        foreach (MapElement element in enemyList)
        {
            float currentDis = Vector3.Distance(transform.position, element.transform.position);

            // Keeps the nearest element within 11 units, so distances 12 and 8 pick the one at 8.
            // If all are farther, RotateTarget becomes null even though the list is not empty.
            if (currentDis < distance && currentDis <= fireDis)
            {
                distance = currentDis;
                target = element;
            }
        }

        Owner.RotateTarget = target;
    }

    public int GetTypee()
    {
        return GunType;
    }
}

/*
 * Drops a bomb that falls slowly while its "boom" animation plays, then detonates, shakes the
 * stage and switches on its collider. While the collider is on it gathers the buildings it
 * touches. When the animator reaches "Smoke", the collider goes off and a coroutine puts each
 * gathered building into the destroyed state before the bomb removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//投彈
//目前是用來吃掉障礙物
public class Boom : MonoBehaviour
{
    private Animator _Animator;

    private float BombSpeed = .3f;

    private float delyTime = 1f;

    private bool bLiguoMei;
    private bool bLiguoMei2;

    private bool bBuildBoom;

    private HashSet<MapElement> destoryBuildList;

    private void Awake()
    {
        destoryBuildList = new HashSet<MapElement>();

        _Animator = GetComponent<Animator>();
        bLiguoMei = false;
        bLiguoMei2 = false;
        bBuildBoom = false;

        GameManager.Sound.PlaySound(SoundID.Sd_Juerrrrrr);
    }

    void Start()
    {
        // The collider stays off until the fall animation finishes, so only objects under the
        // blast point are gathered.
        GetComponent<CircleCollider2D>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (StageManager.GetInstance()._StageState != StageState.OnRunning)
        {
            return;
        }

        AnimatorStateInfo _Info = _Animator.GetCurrentAnimatorStateInfo(0);

        if (!bLiguoMei && !bLiguoMei2)
        {
            transform.Translate(Vector3.down * Time.deltaTime * BombSpeed);
        }


        if (!bLiguoMei && _Info.IsName("boom"))
        {


            // Detonates just before the "boom" clip ends; bLiguoMei keeps this block from running
            // again on later frames.
            if (_Info.normalizedTime >= 0.990f)
            {
                bLiguoMei = true;
                GetComponent<CircleCollider2D>().enabled = true;
                bLiguoMei2 = true;
                SetBoom();
            }
        }

        //加速判定
        if (bLiguoMei2)
        {
            // After detonation the blast no longer falls on its own and only scrolls with the map.
            transform.Translate(Vector3.down * Time.deltaTime * AboutStage.MapElementBaseSpeed);

            // Gathering ends when the animator reaches Smoke; bBuildBoom keeps the destroy
            // coroutine to a single start.
            if (!bBuildBoom && _Info.IsName("Smoke"))
            {
                bBuildBoom = true;

                GetComponent<CircleCollider2D>().enabled = false;

                StartCoroutine(BuildDestory());
            }
        }
    }

    private void SetBoom()
    {
        bLiguoMei2 = true;
        StageManager.GetInstance().ShakeTheAss(0);
        _Animator.SetBool("Boom", true);
        GameManager.Sound.PlaySound(SoundID.Sd_CannonBoom);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        MapElement result;

        if (collision.TryGetComponent<MapElement>(out result) && result.ThisUnit.Type == UnitType.UnitType_Building)
        {
            // The HashSet drops repeats when several colliders of one building all touch the
            // blast.
            destoryBuildList.Add(result);
        }
        else
        {

            //如果collider的tag是buildings的
            //取得MicroCollider的owner，就是配置的那個障礙物
            //加到要Destory的List裡面
            if (collision.tag == "Buidlings")
            {
                destoryBuildList.Add(collision.GetComponent<MicroCollider>().Owner);
            }
        }
    }

    private IEnumerator BuildDestory()
    {
        foreach (MapElement _element in destoryBuildList)
        {
            // Waits 0.1 s before each building, so three buildings fall at 0.1, 0.2 and 0.3 s and
            // the bomb is gone at 0.8 s.
            yield return new WaitForSeconds(.1f);
            _element.AddState(State.StateType.Destroyed);
        }

        yield return new WaitForSeconds(.5f);

        Destroy(gameObject);
    }

}

/*
 * Moves an anti-air shell that climbs while the map scrolls under it, grows in steps and explodes
 * when it touches its own target marker. SetTarget must be given that marker before contact. The
 * explosion coroutine opens a window in which the player can be hit once, then the shell fades and
 * destroys itself.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Anti_air_unit2 : MonoBehaviour
{
    [SerializeField]
    private float LifeTime;

    private float unitTime;
    private float deltaT;
    private int Times;
    private bool IsRunning = true;
    private bool HasHit;

    private Collider2D ThisCollider;

    private GameObject TargetObj;

    // Start is called before the first frame update
    void Start()
    {
        // Growth is timed by this step: LifeTime 2 gives unitTime 0.5, so the shell grows every
        // 0.5 s of running stage time.
        unitTime = LifeTime / 4f;
        deltaT = 0;
        Times = 0;
        ThisCollider = GetComponent<Collider2D>();
        ThisCollider.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void FixedUpdate()
    {
        if(StageManager.GetInstance()._StageState != StageState.OnRunning)
        {
            return;
        }

        deltaT += Time.deltaTime;

        // The map scroll still applies during the explosion, so the blast drifts with the ground;
        // only the climb below stops once IsRunning is false.
        transform.Translate(Vector3.down * AboutStage.MapElementBaseSpeed * Time.deltaTime);

        if(!IsRunning)
        {
            return;
        }

        transform.Translate(Vector3.up * 5f * Time.deltaTime);

        if (deltaT >= unitTime)
        {
            // Moves the scale halfway to 1.5 at each step: 1 becomes 1.25, then 1.375.
            float scale = Mathf.Lerp(transform.localScale.x, 1.5f, .5f);

            transform.localScale = new Vector3(scale, scale, 1);

            deltaT = 0;
            ++Times;
        }
    }

    private IEnumerator ActivateBoom()
    {
        IsRunning = false;
        ThisCollider.enabled = false;
        GetComponent<Animator>().SetTrigger("Hit");
        float randomScale = Random.Range(.55f, 1.45f);
        transform.localScale = new Vector3(randomScale, randomScale, 1);

        GameManager.Sound.PlaySound(SoundID.Sd_Boooom);

        // The collider comes back a frame later, so objects already overlapping get a fresh
        // trigger enter while IsRunning is false, which is when the player check counts.
        yield return null;
        ThisCollider.enabled = true;
        yield return new WaitForSeconds(.5f);

        GetComponent<SpriteRenderer>().DOFade(0, 1);

        yield return new WaitForSeconds(1f);

        IsRunning = true;

        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the marker passed to SetTarget sets off the blast; other warning markers are passed
        // through.
        if (collision.tag == "Prewarning" && collision.gameObject == TargetObj)
        {
            StartCoroutine(ActivateBoom());
            Destroy(collision.gameObject);
        }

        // A hit only counts while the explosion is running (IsRunning false); HasHit keeps one
        // blast from hitting twice without letting the shell fly on.
        if(IsRunning || HasHit)
        {
            return;
        }

        if(collision.tag != "Player")
        {
            return;
        }

        HasHit = true;

        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_PlayerGetHitByAntiAir, null);
    }

    public void SetTarget(GameObject _obj)
    {
        TargetObj = _obj;
    }
}

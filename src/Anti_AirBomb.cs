/*
 * Runs an anti-air bomb map element that scrolls down the screen while the stage is running.
 * SetTime flashes the sprite red and white and then makes it invisible.
 * Boooooooooooooooooooooooooooooooooooooooooooooom spawns 5 to 7 BombUnit objects and hides this
 * sprite. ChainBoom fires those units' "boom" triggers one at a time at random steps, shaking the
 * stage each time, and destroys this object once they are all done.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Anti_AirBomb : MonoBehaviour
{
    SpriteRenderer IMG;
    [SerializeField]
    private GameObject BombUnit;
    private float speed;

    private void Awake()
    {
        IMG = GetComponent<SpriteRenderer>();
        speed = AboutStage.MapElementBaseSpeed;
    }
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Movement stops whenever the stage is not in the OnRunning state, so the element holds
        // its place during any other stage state.
        if (StageManager.GetInstance()._StageState != StageState.OnRunning)
            return;
        transform.Translate(Vector3.down * Time.deltaTime * speed);
    }
    public void SetTime(int time)
    {
        Sequence sequence = DOTween.Sequence();
        //顺序
        sequence.Append(IMG.DOColor(Color.red, 0.2f));
        sequence.Append(IMG.DOColor(Color.white, 0.2f));
        // One loop is 0.2 s to red plus 0.2 s back to white, so four loops take 1.6 s. The
        // completion callback then sets the colour to fully transparent.
        sequence.SetLoops(4);
        sequence.OnComplete(() =>
                                    {
                                        IMG.color = new Color(0, 0, 0, 0);
                                    });
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
    }
    private void Boooooooooooooooooooooooooooooooooooooooooooooom()
    {
        // The integer overload of Random.Range excludes its upper bound, so this yields 5, 6 or 7
        // units.
        int unitsNum = Random.Range(5, 8);
        List<Animator> animators = new List<Animator>();
        for (int i = 0; i < unitsNum; i++)
        {
            GameObject oneunit = Instantiate(BombUnit, new Vector3(StageManager.Border.leftBorder - 3, 0, -5), Quaternion.Euler(0, 0, 0));
            animators.Add(oneunit.GetComponent<Animator>());
        }
        GetComponent<SpriteRenderer>().enabled = false;
    }

    IEnumerator ChainBoom(int seconds, int unitsNum, List<Animator> animators)
    {
        int cur = unitsNum;
        int taAbility = 6;
        int fenmu = taAbility * seconds;
        for (int i = 1; i <= fenmu; i++)
        {
            float boomable = Random.Range(0f, 1f);
            // Each 0.1 s step fires with chance cur/(fenmu-i). Units fire from the end of the list
            // first. For example, with seconds 2, fenmu is 12, so at i=1 with 6 units the chance
            // is 6/11.
            if (boomable <= ((float)cur / (fenmu - i)))
            {
                animators[cur - 1].SetTrigger("boom");
                StageManager.GetInstance().ShakeTheAss(2);
                cur--;
            }
            if (cur == 0)
                break;
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1);
        Destroy(gameObject);
    }




}

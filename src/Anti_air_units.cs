using UnityEngine;

/// <summary>
/// Map element that scrolls with the map and removes itself once its "bang!" animation is 70%
/// through.
/// </summary>
public class Anti_air_units : MonoBehaviour
{
    private Animator ThisAnimator;

    // Start is called before the first frame update
    void Start()
    {
        ThisAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        gameObject.transform.Translate(Vector3.down * Time.deltaTime * AboutStage.MapElementBaseSpeed);

        AnimatorStateInfo info = ThisAnimator.GetCurrentAnimatorStateInfo(0);

        if (info.normalizedTime >= 0.7f && info.IsName("bang!"))
        {
            Destroy(gameObject);
        }
    }
}

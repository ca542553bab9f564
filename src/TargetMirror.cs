/*
 * Tints the sprite green while any collider tagged Target overlaps it, and back to translucent
 * white when none do, counting the overlaps in targetNums.
 */
using UnityEngine;

public class TargetMirror : MonoBehaviour
{

    private SpriteRenderer Img;

    private int targetNums;

    private void Awake()
    {
        Img = GetComponent<SpriteRenderer>();
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Target")
        {
            Img.color = new Color(0, 1, 0.1019608f);
            targetNums++;
        }
        else
        {
            // A non-target entering resets the tint only when no target is inside. With two
            // targets inside, one leaving brings the count to 1 and the sprite stays green.
            if (targetNums > 0)
                return;
            else
                Img.color = new Color(1, 1, 1, 0.3f);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Target")
            targetNums--;
        if (targetNums == 0)
        {
            Img.color = new Color(1, 1, 1, 0.3f);
        }
    }
}

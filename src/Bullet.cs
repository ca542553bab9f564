/*
 * Moves a bullet straight up in its own frame each physics step and removes it once it is outside
 * the stage border. On contact, its own tag decides the effect: player bullets take HP from enemy
 * units, and enemy bullets take fuel from the player and report the hit to the stage.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private ScreenBorder border;
    public int bulletDamage = 0;
    public float bulletSpeed = 0;

    private Animator _Animator;

    [SerializeField]
    GameObject BulletEffect;

    private void Awake()
    {
        border = StageManager.Border;

        // Adds the map scroll speed once, so a value of 4 with base speed 2 gives 6 units per
        // second.
        bulletSpeed = bulletSpeed + AboutStage.MapElementBaseSpeed;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (StageManager.GetInstance()._StageState != StageState.OnRunning)
        {
            return;
        }

        Vector2 pos = transform.position;

        transform.Translate(Vector3.up * bulletSpeed * Time.deltaTime);


        // The bounds test uses the position read before this step's move, so a bullet is removed
        // one step after it leaves.
        if (pos.x < border.leftBorder || pos.x > border.rightBorder || pos.y < border.bottomBorder || pos.y > border.topBorder)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        MapElement result = null;

        // Switches on this bullet's own tag, not the hit object's; any other tag does nothing, and
        // unmatched targets let the bullet pass through.
        switch (tag)
        {
            case "PlayerBullet":

                if (collision.TryGetComponent<MapElement>(out result))
                {
                    if (result.ThisUnit.Type == UnitType.UnitType_Enemy)
                    {
                        GameManager.Sound.PlaySound(SoundID.Sd_BulletHit);
                        result.TurnRed();
                        // A false result from ChangeHP is taken as the enemy being out of HP,
                        // which starts its destroyed state.
                        if (!result.ThisUnit.ChangeHP(-bulletDamage))
                        {
                            result.AddState(State.StateType.Destroyed);
                        }
                        GameObject.Instantiate(BulletEffect, transform.position, Quaternion.identity);
                        Destroy(gameObject);
                    }
                }

                break;
            case "EnemyBullet":

                if (collision.TryGetComponent<MapElement>(out result))
                {
                    //如果是加油机
                    if (result.ThisUnit.Type == UnitType.UnitType_Player)
                    {
                        GameManager.Sound.PlaySound(SoundID.Sd_BulletHit);
                        result.TurnRed();
                        // Enemy fire drains fuel rather than HP; a false return destroys the
                        // player, and the stage is then told both of the fuel change and of the
                        // hit.
                        if (!result.ThisUnit.ChangeFuel(-bulletDamage))
                        {
                            result.AddState(State.StateType.Destroyed);
                        }

                        GameObject.Instantiate(BulletEffect, transform.position, Quaternion.identity);
                        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_PLAYERCHANGEFUEL, collision.gameObject);

                        StageManager.GetInstance().SendMsgToStage(StageMsg.MSG_PlayerGetFuckedByBullet, null);
                        Destroy(gameObject);
                    }
                }

                break;
        }

    }
}

/*
 * Aims a child rotating gun and fires, with the behaviour chosen by a gun type read from the
 * RotateGun child at construction. Type 0 turns the gun toward the owner's RotateTarget each
 * frame. It spawns a bullet whenever an accumulated timer reaches the attack rate. Type 1, while
 * the owner is visible and at y -2 or above, fires a burst of five anti-air shots in each 4-second
 * cycle. Each shot places a bomb marker at a target point and sends a bullet toward it. Leaving
 * the state hides the gun object.
 */
using UnityEngine;

public class RotateFireState : State
{
    private MapElement Owner;
    private float attackRate; 
    private float Anti_airRate = 0;
    private float time; 
    /// <summary>
    /// Stays 0 when no RotateGun child is found, which selects the normal aiming mode.
    /// </summary>
    private int GunType;
    /// <summary>
    /// Static, so it is shared by every instance. It is both the length of the type-1 firing cycle
    /// and the time handed to each bomb, truncated to an int (4).
    /// </summary>
    private static float delayedTargetTime = 4f;
    private float delayedTime = 0f;
    private Vector2 TargetPosition;
    /// <summary>
    /// Counts the shots fired after the first one in the current burst (0 to 3). -1 marks the burst
    /// as finished until the cycle resets.
    /// </summary>
    private int ntimes = 0;
    public RotateFireState(GameObject _stateOwner) : base(_stateOwner)
    {
        _StateType = StateType.RotateFire;
        AnimationName = "RotateFire";
        Owner = _stateOwner.GetComponent<MapElement>();
        attackRate = AboutStage.RotateAttackRate;
        Anti_airRate = AboutStage.Anti_AirRate;
        if (Owner.GetComponentInChildren<RotateGun>() != null)
        {
            GunType = Owner.GetComponentInChildren<RotateGun>().GetTypee();
        }

    }
   
    public override void OnAnimationOver()
    {
        base.OnAnimationOver();
    }

    public override void OnEnterState()
    {
        base.OnEnterState();
        if(GunType == 1)
        {
            // This target is replaced before the first shot, because Update picks a new one
            // whenever delayedTime is 0.
            TargetPosition = new Vector2(Random.Range(StageManager.Border.leftBorder, StageManager.Border.rightBorder), Random.Range(-1f, 1f));
        }

    }

    public override void OnExitState()
    {
        base.OnExitState();
        Owner.RotateGun.gameObject.SetActive(false);
    }

    public override void Update()
    {
        switch(GunType)
        {
            default:
               
                break;
            case 0:
                NormalRotateGun();
                break;
            case 1:
                // The timer only advances while this holds, so the cycle pauses while the owner is
                // invisible or below y -2.
                if (Owner.IsVisble && Owner.transform.position.y >= -2)
                {
                    // delayedTime is exactly 0 only at the start of a cycle, so the first shot
                    // fires once per cycle. If Time.deltaTime is 0, as when time is paused, it
                    // fires again on each such frame.
                    if (delayedTime == 0)
                    {
                        TargetPosition = new Vector2(
                        Random.Range(StageManager.Border.leftBorder, StageManager.Border.rightBorder),
                        Random.Range(-1f, 1f));
                        float angle = RotateToTheTarget(TargetPosition, false,0);
                        Anti_Air(angle, new Vector3(TargetPosition.x, TargetPosition.y, -5));
                    }
                    else if (delayedTime >= 0.2f && ntimes == 0)
                    {
                        ntimes = 1;
                        // The jitter accumulates: each shot moves up to 2 units on each axis from
                        // the previous target, not from the first one.
                        TargetPosition.x += Random.Range(-2f, 2);
                        TargetPosition.y += Random.Range(-2f, 2);
                        float angle = RotateToTheTarget(TargetPosition, false, 0);
                        Anti_Air(angle, new Vector3(TargetPosition.x, TargetPosition.y, -5));
                    }
                    else if (delayedTime >= 0.4f && ntimes == 1)
                    {
                        ntimes = 2;
                        TargetPosition.x += Random.Range(-2f, 2);
                        TargetPosition.y += Random.Range(-2f, 2);
                        float angle = RotateToTheTarget(TargetPosition, false, 0);
                        Anti_Air(angle, new Vector3(TargetPosition.x, TargetPosition.y, -5));
                    }
                    else if (delayedTime >= 0.6f && ntimes == 2)
                    {
                        ntimes = 3;
                        TargetPosition.x += Random.Range(-2f, 2);
                        TargetPosition.y += Random.Range(-2f, 2);
                        float angle = RotateToTheTarget(TargetPosition, false, 0);
                        Anti_Air(angle, new Vector3(TargetPosition.x, TargetPosition.y, -5));
                    }
                    else if (delayedTime >= 0.8f && ntimes == 3)
                    {
                        ntimes = -1;
                        TargetPosition.x += Random.Range(-2f, 2);
                        TargetPosition.y += Random.Range(-2f, 2);
                        float angle = RotateToTheTarget(TargetPosition, false, 0);
                        Anti_Air(angle, new Vector3(TargetPosition.x, TargetPosition.y, -5));
                    }
                    delayedTime += Time.deltaTime;

                    // With a 4-second cycle, the five shots fall within about the first 0.8
                    // seconds and the rest of the cycle is idle.
                    if (delayedTime >= delayedTargetTime)
                    {
                        delayedTime = 0;
                        ntimes = 0;
                    }
                }
                    break;
            case 2:
                Anti_Air2Point0();
                break;
        }
    }

    /// <summary>
    /// Returns a Z angle in degrees (0 to 360) that turns the gun's up axis (orientationsUp) or
    /// down axis toward the target. It applies the angle to the gun when ntype is 0, or through
    /// Owner.Rotatee otherwise. Vector2.Angle is unsigned (0 to 180), so the dot product picks the
    /// side. For example, a target directly right is 90 degrees from up and becomes 270, which
    /// turns the up axis to face right.
    /// </summary>
    private float RotateToTheTarget(Vector2 target, bool orientationsUp , int ntype = 0)
    {
        float angle = 0, Dir = 0;
        Vector2 dirToTarget = target - new Vector2(StateOwner.transform.position.x,StateOwner.transform.position.y);
        dirToTarget.Normalize();
        if (orientationsUp)
        {
            angle = Vector2.Angle(dirToTarget, Vector2.up);
            Dir = Vector2.Dot(dirToTarget, Vector2.right);
        }
        else
        {
            angle = Vector2.Angle(dirToTarget, Vector2.down);
            Dir = Vector2.Dot(dirToTarget, Vector2.left);
        }

        angle = (Dir > 0) ? 360 - angle : angle;
        // Resetting to identity before Rotate makes the angle absolute instead of adding to last
        // frame's rotation.
        Owner.RotateGun.gameObject.transform.rotation = Quaternion.identity;
        if(ntype == 0)
        {
            Owner.RotateGun.gameObject.transform.Rotate(0, 0, angle);
        }
        else
        {
            Owner.Rotatee(angle);
        }
        
        return angle;

    }

    void NormalRotateGun()
    {
        if(Owner.RotateTarget != null)
        {
            // The fire timer only runs while a target exists.
            time += Time.deltaTime;
            // This holds the target's position, not a direction; RotateToTheTarget subtracts the
            // owner's position itself.
            Vector2 dirToTarget = new Vector2(Owner.RotateTarget.transform.position.x,
                Owner.RotateTarget.transform.position.y);
            float angle = RotateToTheTarget(dirToTarget, true,0);
            if(time >= attackRate)
            {
                var bullet = Owner.CreateObj(Owner.playerRotateBullet);
                // The bullet spawns 0.213 units below the owner and takes the gun's angle, so it
                // faces where the gun points.
                bullet.transform.position = new Vector3
                    (StateOwner.transform.position.x, 
                    StateOwner.transform.position.y - 0.213f,
                    StateOwner.transform.position.z);
                bullet.transform.Rotate(0, 0, angle);
                time = 0;
            }
        }
    }

    void Anti_Air2Point0()
    {
       
    }


    /// <summary>
    /// The angle was measured from the down axis, so adding 180 turns the bullet's up axis toward
    /// the target. The bullet is then given the bomb marker at pos as its target, and the gun's
    /// animation is started.
    /// </summary>
    void Anti_Air(float angle,Vector3 pos)
    {
        var Bomb = Owner.CreateObj(Owner.AntiAirBomb);
        Bomb.transform.position = pos;
        // The marker is given the cycle length as a whole number of seconds.
        Bomb.GetComponent<Anti_AirBomb>().SetTime((int)delayedTargetTime);
        var bullet = Owner.CreateObj(Owner.Anti_AirBullet); 
        bullet.transform.position = Owner.transform.position;
        bullet.transform.Rotate(0, 0, angle+180);
        bullet.GetComponent<Anti_air_unit2>().SetTarget(Bomb);
        Owner.GetComponentInChildren<RotateGun>().SetAnimation(true);
    }
}

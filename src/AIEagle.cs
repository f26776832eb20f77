/*
 * Drives a flying enemy with its own update loop in place of the base one. It freezes once the
 * hero is dead and its own attack was not marked successful. After death it drifts sideways and
 * then destroys its parent. Otherwise it closes in on the hero until within attackRange, attacks,
 * and keeps moving at a fixed speed unless stopMove is set.
 */
using UnityEngine;
using Melreza;

public class AIEagle : AIBase
{

    public bool stopMove;
    Vector3 offsetY;

    public AIEagle()
    {
    }

    public override void Start()
    {
        base.Start();
    }

    public override void Update()
    {
        // The animation stops and all movement is skipped for as long as this condition holds.
        if (hero.status == Hero.Status.DEAD && !didSuccessAttack)
        {
            animator.Stop();
            return;
        }

        if (bDie)
        {
            Vector3 direction;
            if (left)
            {
                direction = new Vector3(-1.0f, 0.0f, 0.0f);
            }
            else
            {
                direction = new Vector3(1.0f, 0.0f, 0.0f);
            }

            elapseDeadTime += Time.deltaTime;

            // After 1.5 seconds of dying the whole parent object is destroyed; the drift below
            // still runs on that frame.
            if (elapseDeadTime > 1.5f)
            {

                Destroy(gameObject.transform.parent.gameObject);
            }


            parentTransform.position += (direction * speed * Time.deltaTime);
        }
        else
        {
            if (didAttack)
            {
                if (!stopMove)
                {
                    // Once the attack has started, speed is forced to 10 on every frame,
                    // overriding any configured value.
                    speed = 10.0f;

                    MoveToTarget(false);
                }

            }
            else
            {

                // While the hero is in range, OnAttack is called here; the branch above takes over
                // once didAttack is true.
                if (DistanceToHero() > attackRange)
                {
                    MoveToTarget(true);

                }
                else
                {
                    OnAttack();

                }

            }
        }
    }

    public override void OnAttack()
    {
        base.OnAttack();

        Util.GetAudioController().PlaySound(Util.GetAudioController().birdArrearance);
    }

    public override void OnDead()
    {
        base.OnDead();
    }
}

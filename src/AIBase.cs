/*
 * Shared enemy behaviour: each frame an enemy walks along x until DistanceToHero is within
 * attackRange, then attacks once, and OnAttackHitPoint kills the hero. OnDead plays a death
 * animation, then Update slides the parent away and destroys it. Movement and destruction act on
 * the parent transform, so each enemy needs its own parent object, and subclasses call base to
 * keep this flow.
 */
using UnityEngine;

public class AIBase : MonoBehaviour
{
    public enum KNOUCKBACK
    {
        NORMAL, CRUSH, FLY_CROSS
    }

    public KNOUCKBACK knoubackType;
    [HideInInspector]
    public Animator animator;
    public Hero hero;
    public float attackRange;
    public float speed;
    [HideInInspector]
    public Transform parentTransform;
    [HideInInspector]
    public bool didAttack;
    [HideInInspector]
    public bool bDie;
    [HideInInspector]
    public bool left;
    public float coinDropProbability;
    public string emitSequenceLog;
    public string heroDeadAnimationName;


    public bool didSuccessAttack;
    public float elapseDeadTime;

    // Use this for initialization
    public virtual void Start()
    {
        hero = FindObjectOfType<Hero>();
        parentTransform = transform.parent.transform;
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // Once the hero is dead, every enemy except the one that landed the hit freezes here; this
        // check comes before the death slide, so dying enemies stop too.
        if (hero.status == Hero.Status.DEAD && didSuccessAttack == false)
        {
            this.animator.Stop();
            return;
        }


        if (bDie)
        {
            elapseDeadTime += Time.deltaTime;
            if (elapseDeadTime > 1.5f)
            {
                Destroy(this.gameObject.transform.parent.gameObject);
            }
            Vector3 dir = Vector3.zero;
            if (left)
            {
                if (knoubackType == KNOUCKBACK.NORMAL)
                {
                    dir = new Vector3(-1, 0, 0);
                }
                else if (knoubackType == KNOUCKBACK.FLY_CROSS)
                {
                    // Normalized, (-0.5, 0.2) is about (-0.93, 0.37), so the body flies back and
                    // slightly up. CRUSH leaves dir at zero and the body stays in place.
                    dir = new Vector3(-0.5f, 0.2f, 0).normalized;
                }
            }
            else
            {
                if (knoubackType == KNOUCKBACK.NORMAL)
                {
                    dir = new Vector3(1, 0, 0);
                }
                else if (knoubackType == KNOUCKBACK.FLY_CROSS)
                {
                    dir = new Vector3(0.5f, 0.2f, 0).normalized;
                }
            }
            // The death knockback runs at four times walking speed, away from the direction the
            // enemy walked.
            parentTransform.position += dir * speed * Time.deltaTime * 4;
            return;
        }

        if (DistanceToHero() > attackRange)
        {
            MoveToTarget(true);
        }
        else
        {
            if (!didAttack)
            {
                OnAttack();
            }
        }
    }

    public virtual void OnAttack()
    {
        // This is set before the rage check, so an enemy that reaches range while the hero rages
        // never plays its attack, because Update calls OnAttack only while didAttack is false.
        didAttack = true;

        if (hero.status == Hero.Status.RAGING)
        {
            return;
        }
        else
        {
            animator.Play("attack");
        }
    }

    public virtual void OnDead()
    {
        
        // Calls after the first death do nothing, so score and coin drops count once per enemy.
        if (bDie)
        {
            return;
        }

        bDie = true;

        
        GameObject.FindObjectOfType<GameController>().Score += 1;

        if (knoubackType == KNOUCKBACK.NORMAL)
        {
            animator.Play("dead00");
        }
        else if (knoubackType == KNOUCKBACK.FLY_CROSS)
        {
            animator.Play("dead02");
        }
        else if (knoubackType == KNOUCKBACK.CRUSH)
        {
            animator.Play("dead01");
        }

        if (hero.status == Hero.Status.RAGING)
        {
            Instantiate(GameObject.FindObjectOfType<PrefebsController>().bomeEffect, this.transform.position, Quaternion.identity);
        }

        // Random.Range with int bounds gives 0 to 99, so coinDropProbability acts as a percent: 30
        // passes for the 30 values 0 to 29.
        if (coinDropProbability > Random.Range(0, 100))
        {
            GameObject.FindObjectOfType<GameController>().DropCoin(this.transform.position);
        }
    }

    public void MoveToTarget(bool ignoreY)
    {
        if (bDie)
        {
            return;
        }
        Vector3 dir;
        if (ignoreY)
        {
            if (left)
            {
                // With ignoreY the enemy walks straight along x: +x when left is set, -x
                // otherwise.
                dir = new Vector3(1, 0, 0);
            }
            else
            {
                dir = new Vector3(-1, 0, 0);
            }
        }
        else
        {
            dir = (hero.transform.position - parentTransform.position).normalized;   
        }

        parentTransform.position += dir * speed * Time.deltaTime;
    }

    public float DistanceToHero()
    {
        // The distance is the parent's absolute x, measured from x = 0 rather than from the hero's
        // transform.
        return Mathf.Abs(parentTransform.position.x);
    }

    public virtual void OnAttackHitPoint()
    {
        if (bDie)
        {
            return;
        }

        didSuccessAttack = true;
        hero.OnDead(heroDeadAnimationName, left, emitSequenceLog);

        // This is an exact type check: only AIBomber itself, not a subclass, spawns the blast
        // effect on a hit.
        if (this.GetType() == typeof(AIBomber))
        {
            Instantiate(GameObject.FindObjectOfType<PrefebsController>().bomeEffect, this.transform.position, Quaternion.identity);
        }
    }

    public void DestroyParent()
    {
        Destroy(transform.parent.gameObject);
    }

    public void CheckWinAnimation()
    {
        if (didSuccessAttack)
        {
            this.gameObject.GetComponent<Animator>().Play("win");
        }
    }
}

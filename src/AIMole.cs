/*
 * Enemy that, on attacking, jumps from its parent's position toward the hero along a curve bent
 * through a left or right control point taken from the Background. A BezierController made in
 * Start passes each interpolated point to SetPosition, which moves the parent object. The curve
 * only advances while the hero is alive and is stopped on death. Touching the hero marks the
 * attack successful and plays the win animation.
 */
using UnityEngine;
using Melreza;

public class AIMole : AIBase {

    BezierController bezierController;

    public AIMole()
    {
    }

    public override void Start () {

        base.Start();

        bezierController = new BezierController();
        // Start must run before OnAttack or Update, because both of them use this controller.
        bezierController.lerpDelegate += SetPosition;

	}

    void SetPosition(Vector3 pos)
    {
        transform.parent.gameObject.transform.position = pos;
    }

    public override void Update()
    {
        base.Update();

        if (hero.status != Hero.Status.DEAD)
        {
            bezierController.Tick();
        }

    }


    public override void OnAttack()
    {
        base.OnAttack();

        Util.GetAudioController().PlaySound(Util.GetAudioController().attackBySword);

        // The hero position is captured once, so the curve aims where the hero stood when the
        // attack began.
        Vector3 startPos = hero.transform.position;
        Vector3 endPos = transform.parent.position;
        Vector3 centerPos;

        if (left)
        {
            centerPos = FindObjectOfType<Background>().leftMoleCenter.transform.position;
        }
        else
        {
            centerPos = FindObjectOfType<Background>().rightMoleCenter.transform.position;
        }
        bezierController.Lerp(endPos, startPos, centerPos, 0.6f);
    }

    public override void OnDead()
    {
        base.OnDead();
        bezierController.Stop();
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.tag == Tags.HERO)
        {
            didSuccessAttack = true;
            animator.Play("win");
        }
    }
}

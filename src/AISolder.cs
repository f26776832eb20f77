/*
 * Enemy that keeps the base behaviour unchanged and only adds a sword-strike sound after the base
 * attack handling.
 */
using UnityEngine;
using Melreza;

public class AISolder : AIBase {

    public AISolder() {
    }

    public override void Start () {
        base.Start();
	}

    public override void Update()
    {
        base.Update();
    }

    public override void OnAttack()
    {
        base.OnAttack();

        Util.GetAudioController().PlaySound(Util.GetAudioController().attackBySword);
    }

    public override void OnDead()
    {
        base.OnDead();
    }
}

using UnityEngine;
using Melreza;

/// <summary>
/// Bomber enemy. It uses the base movement and attack, and adds an explosion effect when it dies
/// from a crush knockback.
/// </summary>
public class AIBomber : AIBase {

    public AIBomber() {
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
    }

    public override void OnDead()
    {
        if (bDie)
        {
            return;
        }
        base.OnDead();

        // The bomb effect is spawned only for CRUSH knockbacks, and not while raging, when the
        // base already spawns one. Other death types use only the base death handling.
        if (knoubackType == KNOUCKBACK.CRUSH && hero.status != Hero.Status.RAGING)
        { 
            Instantiate(FindObjectOfType<PrefebsController>().bomeEffect, transform.position, Quaternion.identity);
        }
    }
}

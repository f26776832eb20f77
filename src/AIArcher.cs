/*
 * Ranged enemy that keeps AIBase's walking, attack and death flow but replaces the hit step with
 * firing an arrow. The arrow prefab is rotated by side, placed at the center object and given the
 * hero as its target at speed 20, along with this enemy's log string and side flag.
 */
using UnityEngine;

public class AIArcher : AIBase
{
    public GameObject arrowPrefebs;
    public GameObject centerGameobject;

    private GameObject arrowObject;

    // Use this for initialization
    public override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();
    }



    /// <summary>
    /// Base is not called, so didSuccessAttack stays false and the hero is not killed from here.
    /// </summary>
    public override void OnAttackHitPoint()
    {
        Melreza.Util.GetAudioController().PlaySound(Melreza.Util.GetAudioController().attackByArrow);


        if (left)
        {
            arrowObject = Instantiate(arrowPrefebs) as GameObject;

            arrowObject.transform.localEulerAngles = new Vector3(0, 0, -90);
        }
        else
        {
            arrowObject = Instantiate(arrowPrefebs) as GameObject;
            arrowObject.transform.localEulerAngles = new Vector3(0, 0, 90);
        }

        arrowObject.transform.position = centerGameobject.transform.position;
        arrowObject.GetComponent<Projectile>().SetProjetile(hero.gameObject, 20.0f);
        arrowObject.GetComponent<Projectile>().emitSequenceLog = emitSequenceLog;
        arrowObject.GetComponent<Projectile>().bLeft = left;
    }

    public override void OnAttack()
    {
        base.OnAttack();
    }

    public override void OnDead()
    {
        base.OnDead();
    }
}

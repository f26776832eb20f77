/*
 * Homing projectile: it stays still until SetProjetile gives it a target and speed. Each frame it
 * then moves toward the target's position raised 0.5 on y, re-aiming as the target moves.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
    public bool bMoving;
    public GameObject targetObject;
    public string emitSequenceLog;
    float speed;
    public bool bLeft;
    Vector3 offsetY;

    // Use this for initialization
    void Start()
    {
        // Start runs before the first Update, so the offset is set even when SetProjetile is
        // called right after Instantiate.
        offsetY = new Vector3(0, 0.5f, 0);
    }

    // Update is called once per frame
    void Update()
    {
        if (bMoving)
        {
            Vector3 dir = (targetObject.transform.position + offsetY - this.transform.position).normalized;
            this.transform.position += dir * speed * Time.deltaTime;
        }
    }

    public void SetProjetile(GameObject target, float speed)
    {
        bMoving = true;
        targetObject = target;
        this.speed = speed;
    }
}

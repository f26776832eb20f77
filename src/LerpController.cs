/*
 * Moves a Vector3 in a straight line from a start to an end value over a set time, reporting each
 * step through lerpDelegate whenever Tick is called and calling arriveDelegate once at the end.
 */
using UnityEngine;

public class LerpController
{
    public delegate void LerpDelegate(Vector3 pos);
    public delegate void ArriveDelegate();

    private float duringTime;
    private float startTime;

    private Vector3 startPos;
    private Vector3 endPos;
    public bool isLerping;

    public LerpDelegate lerpDelegate;
    public ArriveDelegate arriveDelegate;

    public LerpController()
    {
    }

    public void Lerp(Vector3 start, Vector3 end, float movingTime)
    {
        isLerping = true;

        startTime = Time.time;
        startPos = start;
        endPos = end;
        duringTime = movingTime;
    }

    public void Tick()
    {
        if (isLerping)
        {
            // u is not capped here, but Vector3.Lerp clamps it to 1, so the last step lands
            // exactly on endPos.
            float u = (Time.time - startTime) / duringTime;
            lerpDelegate(Vector3.Lerp(startPos, endPos, u));
            if (u >= 1f)
            {
                isLerping = false;
                if (this.arriveDelegate != null)
                {
                    this.arriveDelegate();
                }
            }
        }
    }
}

/*
 * Moves a point along a quadratic Bézier curve from startPos to endPos, bent toward controlPoint,
 * over duringTime seconds. Lerp records the curve and the start time, and each Tick reports the
 * current point through lerpDelegate. At the end it stops and calls arriveDelegate if one is set,
 * while Stop ends the motion without that callback.
 */
using UnityEngine;

namespace Melreza
{
    public class BezierController
    {
        public delegate void LerpDelegate(Vector3 pos);
        public delegate void ArriveDelegate();

        public Vector3 startPos;
        public Vector3 endPos;
        public Vector3 controlPoint;
        public float duringTime = 0f;
        private float startTime = 0f;
        private bool isLerping;

        public LerpDelegate lerpDelegate;
        public ArriveDelegate arriveDelegate;

        public BezierController()
		{
		}

        public void Lerp(Vector3 start, Vector3 end, Vector3 cp, float time){
            isLerping = true;
            duringTime = time;
            startTime = Time.time;
            startPos = start;
            endPos = end;
            controlPoint = cp;
        }

        public void Tick(){
            if (isLerping){
                // u is the elapsed share of the time, capped at 1, so time must be above zero.
                // Halfway, u = 0.5 gives 0.25·start + 0.5·cp + 0.25·end.
                float u = Mathf.Min(1f, (Time.time - startTime) / duringTime);
                // At u = 0 this is startPos and at u = 1 it is endPos; the curve bends toward
                // controlPoint but does not pass through it.
                Vector3 valPos = Mathf.Pow((1 - u), 2.0f) * startPos + 2f * u * (1f - u) * controlPoint + Mathf.Pow(u, 2.0f) * endPos;
                lerpDelegate(valPos);

                if (u >= 1f)
                {
                    isLerping = false;
                    if (this.arriveDelegate != null){
                        this.arriveDelegate();
                    }
                }
            }
        }

        public void Stop(){
            isLerping = false;
        }
	}
}

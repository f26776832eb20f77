/*
 * Animates a bar's horizontal scale toward a fraction of initialScale over 0.3 seconds, using a
 * LerpController driven from Update.
 */
using UnityEngine;

public class GaugeController : MonoBehaviour
{
    public float initialScale;

    private LerpController lerpController = new LerpController();
	// Use this for initialization
	void Start () 
    {
        lerpController.lerpDelegate += SetPosition;
	}
	
	// Update is called once per frame
	void Update ()
    {
        lerpController.Tick();
	}

    void SetPosition(Vector3 pos)
    {
        this.transform.localScale = pos;
    }

    public void SetPortion(float percentage)
    {
        // For example, initialScale 2 and percentage 0.25 target an x scale of 0.5, while y and z
        // stay as they are.
        Vector3 newScale = new Vector3(initialScale * percentage, this.transform.localScale.y, this.transform.localScale.z);
        lerpController.Lerp(this.transform.localScale, newScale, 0.3f);
    }

    public bool IsLerping()
    {
        return lerpController.isLerping;
    }
}

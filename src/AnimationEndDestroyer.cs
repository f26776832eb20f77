using UnityEngine;

public class AnimationEndDestroyer : MonoBehaviour {
    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    public void Destroy() {
        GameObject.Destroy(this.gameObject);
    }

    public void DestroyParent() {
        // Destroying the parent also removes this object, so a parent is required.
        GameObject.Destroy(this.gameObject.transform.parent.gameObject);
    }
}

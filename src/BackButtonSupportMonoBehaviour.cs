/*
 * Base for panels that register with BackButtonController while enabled; by default Escape hides
 * the panel, which disables it and pops it.
 */
using UnityEngine;
using Melreza;

public class BackButtonSupportMonoBehaviour : MonoBehaviour, BackButtonInterface
{
    public void OnEnable()
    {
        Singleton<BackButtonController>.Instance.Push(this);
    }

    public virtual void OnDisable()
    {
        Singleton<BackButtonController>.Instance.Pop();
    }

    public virtual void BackAction()
    {
        this.gameObject.SetActive(false);
    }
}

/*
 * Purchase list panel. In Start it clears contentView and builds one IapCell per parsed IapInfo.
 * It replays its show animation every time it is enabled.
 */
using UnityEngine;
using Melreza;

public class IapPanel : BackButtonSupportMonoBehaviour
{

    public GameObject contentView;
    public GameObject iapCellPrefebs;

    public IapPanel()
    {
    }

    void Start()
    {

        contentView.transform.DestroyChildren();

        foreach (IapInfo info in Singleton<IapInfoParser>.Instance.iapInfos)
        {
            GameObject cell = (Instantiate(iapCellPrefebs) as GameObject);
            cell.GetComponent<IapCell>().SetIapInfo(info);
            cell.transform.SetParent(contentView.transform, false);
        }
    }

    void Update()
    {
    }

    void OnEnable()
    {
        base.OnEnable();

        // Played on every enable, whereas the list is built only once, in Start.
        GetComponent<Animator>().Play("show");

    }


    public override void BackAction()
    {
        base.BackAction();
    }

}

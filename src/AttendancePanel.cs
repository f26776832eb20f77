/*
 * Builds the attendance list once, in Start. It clears contentView, then adds one AttendanceCell
 * per parsed AttendanceInfo in the parser's order.
 */
using UnityEngine;
using Melreza;

public class AttendancePanel : BackButtonSupportMonoBehaviour {

    public GameObject contentView;
    public GameObject attendanceCellPrefebs;

    public AttendancePanel()
    {
    }

	void Start () {

        contentView.transform.DestroyChildren();

        foreach (AttendanceInfo info in Singleton<AttendanceInfoParser>.Instance.infos)
        {
            GameObject cell = (Instantiate(attendanceCellPrefebs) as GameObject);
            cell.GetComponent<AttendanceCell>().SetAttendanceInfo(info);
            // Passing false keeps the prefab's own local layout instead of preserving its world
            // position.
            cell.transform.SetParent(contentView.transform, false);
        }
	}
	
	void Update () {
	
	}
}

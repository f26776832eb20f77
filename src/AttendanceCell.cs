/*
 * Fills one attendance row from an AttendanceInfo: a day label, a sprite loaded by name from
 * Resources/Sprites, and a check mark shown once the stored attendance count reaches that day.
 */
using UnityEngine;
using Melreza;
using UnityEngine.UI;

public class AttendanceCell : MonoBehaviour {

    public Text dayText;

    AttendanceInfo attendanceInfo;
    public GameObject checkMark;
    public Image goldImage;

    public AttendanceCell()
    {

    }

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void SetAttendanceInfo(AttendanceInfo info)
    {
        this.attendanceInfo = info;

        dayText.text = info.attendaceDay + "day";
        // Pluralises the label, so 1 gives "1day" and 3 gives "3days".
        if (info.attendaceDay > 1)
        {
            dayText.text += "s";
        }

        goldImage.sprite = Resources.Load<Sprite>("Sprites/" + info.typeImageName);

        checkMark.SetActive(
            info.attendaceDay <= Singleton<GameProperty>.Instance.GetAttendanceDays());

    }
}

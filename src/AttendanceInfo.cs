/*
 * Plain record for one attendance day's reward, filled by AttendanceInfoParser from CSV columns.
 */
using UnityEngine;

public class AttendanceInfo
{
    public int attendaceDay;
    public int type;
    public int typeValue;
    public string typeImageName;
}

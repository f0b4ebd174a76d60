/*
 * Holds gift and equipment timing fields and converts between millisecond timestamps and DateTime
 * values. Both conversions measure from the 1970 epoch converted to local time, so they invert
 * each other: ConvertIntDateTime (static) turns a millisecond count into a DateTime, and the
 * instance method GetCreatetime turns a DateTime back into milliseconds.
 */
using UnityEngine;

[System.Serializable]
public class JsonAll
{
	public jsData[] items;
}

[System.Serializable]
public class jsData{
	public int item_id;
	public int item_num;
	public int second;
}




public class Custmoize : AbsBehaviour<Custmoize> {

    private CharacterId usedCharacterId;

    private HatId selectedHatId;
    private HandId selectedHandId;

	private GameSaveData.CharacterSave characterSave;
	public long laseTick_Equie=0;
	public System.DateTime lastDate_Equie;
	public long currentTick =0;
	public long FREEGIFTBAG_TIMES_FAIL=0;
	public long coinCountDownTick_Fail = 0;
	public float oneSecond_Equie=0;
	public bool equieDel;
	public bool equiereal_del = false;


	/// <summary>
	/// Stores y*x*1000 as the gift duration and passes it on for the given slot index; e.g. x = 2,
	/// y = 30 gives 60000.
	/// </summary>
	public void getFreegiftbag(int x,int y,uint index){
		FREEGIFTBAG_TIMES_FAIL = y*x* 1000;
		setoverdueTime (index, FREEGIFTBAG_TIMES_FAIL);
	}
	public void refreshTiem(){

	}

	public void getTime(uint index){
	}
	public void getTimes(uint index){
	}

	public long remainingTime(uint index){
		long time = 0;
		return time;
	}
	public void set_RemainingTime(uint index,long currentTime){
	}
	public long getoverdueTime(uint index){
        long time = 0;
		return time;
	}
	public void setoverdueTime(uint index,long overdueTime){
    }
    public void DelEquie()
    {
    }

    public void ClearEquip()
    {
    }

	public void checkPoint_getReward(int checkpoint_index){
	}

	public void GetEquip(string info,bool Ismail)
	{
	}

	public void getJson(string jsons){
	}
	/// <summary>
	/// Adds d milliseconds to the local-time epoch; e.g. d = 1000 yields one second past it.
	/// </summary>
	public static System.DateTime ConvertIntDateTime(double d)
	{
		System.DateTime time = System.DateTime.MinValue;
		System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
		time = startTime.AddMilliseconds(d);
		return time;
	}
	/// <summary>
	/// A DateTime tick is 100 ns, so the tick difference divided by 10000 is whole milliseconds,
	/// truncated toward zero.
	/// </summary>
	public long GetCreatetime(System.DateTime time)
	{
		System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1, 0, 0, 0, 0));
		long t =  (time.Ticks - startTime.Ticks) / 10000;            //除10000调整为13位
		return t;
	}
}

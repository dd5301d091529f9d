/*
 * Static helpers for packed decimal time values and weekday numbers.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
	public static class ActivityMethod
	{
		public static void ConstDataTimeToRealDay(int constdataTime, out int iYear, out int iMonth, out int iDay, out int iHour)
		{	
			int num = constdataTime;
			// Splits the value by decimal digit pairs from the right, with no range checks:
			// 12345678 gives year 12, month 34, day 56 and hour 78.
			iYear = num / 1000000;
			num = num % 1000000;
			iMonth = num / 10000;
			num = num % 10000;
			iDay = num / 100;
			iHour = num % 100; 
		}
		
		/// <summary>修改DayOfWeek，修改Sunday為7</summary>
		public static int ModifyDayOfWeek(System.DayOfWeek x)
		{
            return x == System.DayOfWeek.Sunday ? 7 : (int)x;
		}
	}	
}

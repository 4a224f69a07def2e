namespace TemplateObjet.API
{
	using System;

	public static class DateTimeExtensions
	{
		/// <summary>
		/// Goes back to the first day of the week for the current thread's culture. The time of day
		/// is kept.
		/// </summary>
		public static DateTime StartOfWeek(this DateTime d)
		{
			int startingPoint = (int)System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			int currentDay = (int)d.DayOfWeek;

			// Example: if the week starts on Monday (1) and d is Sunday (0), then 1-0-7 = -6,
			// which is the previous Monday.
			if (startingPoint > currentDay)
				return d.AddDays(startingPoint - currentDay - 7); //if starting point is greater than current day, then go back one week
			else
				return d.AddDays(-1 * (currentDay - startingPoint)); //if starting point is less than or equal to current day, then go back in the same week;
		}

		public static DateTime FirstDayOfMonth(this DateTime dateTime)
		{
			return new DateTime(dateTime.Year, dateTime.Month, 1);
		}
		/// <summary>
		/// Always moves forward 1 to 7 days. If it is already the same weekday, the result is 7
		/// days later.
		/// </summary>
		public static DateTime GetNextDateForDay(this DateTime startDate, DayOfWeek desiredDay)
		{
			return startDate.AddDays(DaysToAdd(startDate.DayOfWeek, desiredDay));
		}
		public static DateTime GetPrevDateForDay(this DateTime startDate, DayOfWeek desiredDay)
		{
			// Gives 0 to 6 days back. If it is the same weekday, the result is the start date
			// itself.
			return startDate.AddDays(DaysToAdd(startDate.DayOfWeek, desiredDay)).AddDays(-7);
		}

		/// <summary>
		/// Example: from Friday (5) to Monday (1), 7-5+1 = 3. From Monday to Friday, 11 % 7 = 4.
		/// </summary>
		public static int DaysToAdd(DayOfWeek current, DayOfWeek desired)
		{
			int currentDay = (int)current;
			int desiredDay = (int)desired;
			int daysToAdd = 7 - currentDay + desiredDay;
			if (daysToAdd <= 7)
			{
				return daysToAdd;
			}
			return daysToAdd % 7;
		}        
	}
}

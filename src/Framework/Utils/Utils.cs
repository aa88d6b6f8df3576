using System.Collections.Generic;
using System.Reflection;

namespace GALMETOR
{
	/// <summary>Small helpers: find a config row by a field's value, format times, wait for resources.</summary>
	public static class Utils
	{
		public static T GetItemFromFieldValue<T>(this List<T> list, string fieldName, string value)
		{
			FieldInfo field = typeof(T).GetField(fieldName);
			return list.Find(item => field.GetValue(item)?.ToString() == value);
		}

		/// <summary>"00:00": seconds as mm:ss; the default "00:00:00": hundredths of a second as mm:ss:cc (level times).</summary>
		public static string GetTimeFormat(int time, string format = "00:00:00")
		{
			if (time < 0) time = 0;
			if (format.Split(':').Length == 2) return string.Format("{0:00}:{1:00}", time / 60, time % 60);
			return string.Format("{0:00}:{1:00}:{2:00}", time / 6000, time / 100 % 60, time % 100);
		}

		public static void WaitForResLoad(CallBack callBack) => callBack?.Invoke();
	}
}

using System.Collections.Generic;
using System.Reflection;

namespace GALMETOR
{
    /// <summary>
    /// Small helpers: find a config row by a field's value, format times, wait for resources.
    /// </summary>
    public static class Utils
    {
        /// <summary>The first item whose field (or property) fieldName has the text value; null when none.</summary>
        public static T GetItemFromFieldValue<T>(this List<T> list, string fieldName, string value)
        {
            if (list == null) return default(T);
            FieldInfo field = typeof(T).GetField(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            PropertyInfo prop = field == null ? typeof(T).GetProperty(fieldName) : null;
            foreach (T item in list)
            {
                if (item == null) continue;
                object v = field != null ? field.GetValue(item) : prop != null ? prop.GetValue(item) : null;
                if (v != null && v.ToString() == value) return item;
            }
            return default(T);
        }

        /// <summary>
        /// "00:00" (two fields): time in seconds as mm:ss. The default "00:00:00" (three fields): time in
        /// hundredths of a second as mm:ss:cc (the level timer and level times).
        /// </summary>
        public static string GetTimeFormat(int time, string format = "00:00:00")
        {
            if (time < 0) time = 0;
            if (format != null && format.Split(':').Length == 2)
                return string.Format("{0:00}:{1:00}", time / 60, time % 60);
            int seconds = time / 100;
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 60, seconds % 60, time % 100);
        }

        /// <summary>Calls back once the resources are loaded (at once: they are local).</summary>
        public static void WaitForResLoad(CallBack callBack)
        {
            if (callBack != null) callBack();
        }
    }
}

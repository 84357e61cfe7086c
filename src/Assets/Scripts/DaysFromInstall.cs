/*
 * Keeps usage counters in PlayerPrefs: days since first run, runs of the current version, runs of
 * all versions, and distinct calendar days with a run. Days are counted from a fixed epoch, so
 * they fit in a PlayerPrefs int. Version and total run counters are cached in statics that start
 * at -1, so each increments and saves once per process. Start touches every counter so they
 * advance even where nothing else reads them. GetDaysStr and IntToStrRange turn numbers into
 * bucket labels for analytics.
 */
using UnityEngine;

public class DaysFromInstall : MonoBehaviour
{
    void Start()
    {
        GetDays();
        GetRunVersionCount();
        GetRunTotalCount();
        GetRunDayCount();
    }

    static public int GetToday()
    {
        System.DateTime day1 = new System.DateTime(2016, 1, 1);
        return (System.DateTime.Now - day1).Days;
    }

    public static int GetDays(string paramName="InstallDay") // сколько дней прошло с первого запуска?
    {
        int today = GetToday();
        int installDay = PlayerPrefs.GetInt(paramName, -1);

        // A missing key (-1) or a non-positive value counts as the first run: today is stored and
        // 0 is returned.
        if (installDay <= 0)
        {
            installDay = today;
            PlayerPrefs.SetInt(paramName, installDay);
        }

        return today - installDay;
    }


    // =============================== Счетчики запусков

    // ================= Счетчик запусков одной версии игры
    static int runVersionCount = -1;

    public static int GetRunVersionCount()
    {
        // If 4 is stored, the first call saves and returns 5, and later calls in the same process
        // return 5 unchanged.
        if (runVersionCount < 0)
        {
            // The key includes the version, so a new version counts again from 1.
            string key = "RCNT_" + AppVersion.Version;
            
            runVersionCount = PlayerPrefs.GetInt(key, 0);
            runVersionCount++;

            PlayerPrefs.SetInt(key, runVersionCount);
        }

        return runVersionCount;
    }

    // ================= Счетчик запусков всех версий игры
    static int runTotalCount = -1;
    public static int GetRunTotalCount()
    {
        if (runTotalCount < 0)
        {
            string key = "RCNT";
            
            runTotalCount = PlayerPrefs.GetInt(key, 0);
            runTotalCount++;

            PlayerPrefs.SetInt(key, runTotalCount);
        }

        return runTotalCount;
    }

    // ================= Счетчик календарных дней, в которые запускалась игра
    static int runDayCount = -1;
    static int lastRunDate = -1;
    /// <summary>
    /// Reevaluated on every call rather than cached, so a session running past midnight also counts
    /// the new day.
    /// </summary>
    public static int GetRunDayCount()
    {

        int today = GetToday();

        // Значение Счетчиков из PlayerPrefs
        if (runDayCount < 0)
        {            
            runDayCount = PlayerPrefs.GetInt("RDCNT", 0); 
            lastRunDate = PlayerPrefs.GetInt("LASTD", 0);      
        }

        // Если сегодня - новый день
        if (today > lastRunDate)
        {
            runDayCount++;
            lastRunDate = today;

            PlayerPrefs.SetInt("RDCNT", runDayCount); 
            PlayerPrefs.SetInt("LASTD", lastRunDate);
        }

        return runDayCount;
    }

	public static string GetDaysStr()
	{
		string str = "";
		int daysCount = GetDays();

		// For example, 3 days gives "day_3", 45 gives "day_30-60" and 400 gives "day_366".
		if (daysCount < 5)
			str = "" + daysCount;

		else if (daysCount < 10)
			str = "5-9";

		else if (daysCount < 20)
			str = "10-19";

		else if (daysCount < 30)
			str = "20-29";

		else if (daysCount < 60)
			str = "30-60";

		else if (daysCount < 90)
			str = "60-90";

		else if (daysCount < 180)
			str = "90-180";

		else if (daysCount < 365)
			str = "180-365";

		else 
			str = "366";

		return "day_" + str;
	}

	public static string IntToStrRange(int value)
	{
		string str = "";

		// For example, 7 gives "5-9" and 20 gives "20-50".
		if (value < 5)
			str = "" + value;

		else if (value < 10)
			str = "5-9";

		else if (value < 20)
			str = "10-20";

		else if (value < 50)
			str = "20-50";

		else if (value < 100)
			str = "50-100";

		else if (value < 500)
			str = "100-500";

		else 
			str = "500-9999";

		return str;
	}
}

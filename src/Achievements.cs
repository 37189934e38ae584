/*
 * Reports puzzle achievements to Unity's Social platform, at most once per device. The static
 * entry points check a PlayerPrefs flag. Only when the flag is not 1 do they find the scene's
 * Achievements component and call the matching instance method. They then set the flag and save
 * PlayerPrefs at once. The instance methods report each milestone as 100 percent complete and
 * ignore the callback result, so the flag is set whatever the report's outcome.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {

    /// <summary>
    /// Searches the scene by object name on every call, so it needs an active GameObject named
    /// Achievements carrying this component; otherwise Find returns null and GetComponent throws.
    /// </summary>
    public static Achievements GetAchievements()
    {
        return GameObject.Find("Achievements").GetComponent <Achievements>();
    }

	public static void SolvePuzzle(int number)
    {
        // There is one flag per puzzle number, so 42 gives key Solve42. A missing key reads as 0,
        // so the first call for each number reports.
        string key = "Solve" + number.ToString();

        if (PlayerPrefs.GetInt(key) != 1)
        {
            GetAchievements().Solve(number);
            PlayerPrefs.SetInt(key, 1);
            PlayerPrefs.Save();
        }
    }

    public static void MasterPuzzle(int number)
    {
        string key = "Master" + number.ToString();

        if (PlayerPrefs.GetInt(key) != 1)
        {
            GetAchievements().Master(number);
            PlayerPrefs.SetInt(key, 1);
            PlayerPrefs.Save();
        }
    }

    public static void Solve77()
    {
        if (PlayerPrefs.GetInt("Solve77") != 1)
        {
            GetAchievements().Solve77in15Move();
            PlayerPrefs.SetInt("Solve77", 1);
            PlayerPrefs.Save();
        }
    }

    public static void Bonus()
    {
        if (PlayerPrefs.GetInt("CompleteBonus") != 1)
        {
            GetAchievements().CompleteBonus();
            PlayerPrefs.SetInt("CompleteBonus", 1);
            PlayerPrefs.Save();
        }
    }

    public void Solve(int number)
    {
        // The checks are independent rather than else-if, so every milestone at or below the
        // number is reported: 45 reports SOLVE_20 and SOLVE_40, 100 reports all five, and anything
        // below 20 reports nothing.
        if (number >= 20)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_SOLVE_20", 100f, (bool success) =>
            {
                
            });
        }

        if (number >= 40)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_SOLVE_40", 100f, (bool success) =>
            {

            });
        }


        if (number >= 60)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_SOLVE_60", 100f, (bool success) =>
            {

            });
        }


        if (number >= 80)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_SOLVE_80", 100f, (bool success) =>
            {

            });
        }


        if (number >= 100)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_SOLVE_100", 100f, (bool success) =>
            {

            });
        }
    }

    public void Master(int number)
    {
        // The same cumulative thresholds apply, in steps of 25: 60 reports MASTER_25 and
        // MASTER_50.
        if (number >= 25)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_MASTER_25", 100f, (bool success) =>
            {

            });
        }

        if (number >= 50)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_MASTER_50", 100f, (bool success) =>
            {

            });
        }


        if (number >= 75)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_MASTER_75", 100f, (bool success) =>
            {

            });
        }


        if (number >= 100)
        {
            Social.ReportProgress("ACHIEVEMENT_ID_MASTER_100", 100f, (bool success) =>
            {

            });
        }
    }

    public void Solve77in15Move()
    {
        Social.ReportProgress("ACHIEVEMENT_ID_SOLVE_77_IN_15", 100f, (bool success) =>
        {

        });
    }

    public void CompleteBonus()
    {
        Social.ReportProgress("ACHIEVEMENT_ID_COMPLETE_BONUS", 100f, (bool success) =>
        {

        });
    }
}

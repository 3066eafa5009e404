/*
 * Test hooks, each reporting one achievement as complete through Unity's Social API. Each of the
 * ten methods a1 to a10 checks that the local user is authenticated and does nothing otherwise. It
 * then passes ReportProgress an achievement id and progress 100, and its callback ignores whether
 * the report succeeded.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class TestAchievs : MonoBehaviour {

	public void a1() 
	{
		if (Social.localUser.authenticated) {
			// In ReportProgress, 100 means fully complete; smaller values report partial progress.
			Social.ReportProgress ("ACHIEVEMENT_NEWBIE_ID", 100, (bool success) => {
			});
		}
	}

    public void a2()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("ACHIEVEMENT_APPRENTICE_ID", 100, (bool success) => {
            });
        }
    }

    public void a3()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("ACHIEVEMENT_JOURNEYMAN_ID", 100, (bool success) => {
            });
        }
    }

    public void a4()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("ACHIEVEMENT_MASTER_ID", 100, (bool success) => {
            });
        }
    }

    public void a5()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("ACHIEVEMENT_GRAND_MASTER_SURVIVOR_ID", 100, (bool success) => {
            });
        }
    }

    public void a6()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("ACHIEVEMENT_GATHERER_ID", 100, (bool success) => {
            });
        }
    }

    public void a7()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("ACHIEVEMENT_CRAFTSMEN_ID", 100, (bool success) => {
            });
        }
    }

    public void a8()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("ACHIEVEMENT_WARRIOR_ID", 100, (bool success) => {
            });
        }
    }

    public void a9()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("ACHIEVEMENT_SKIRMISHER_ID", 100, (bool success) => {
            });
        }
    }

    public void a10()
    {
        if (Social.localUser.authenticated)
        {
            Social.ReportProgress("ACHIEVEMENT_CHAMPION_ID", 100, (bool success) => {
            });
        }
    }

}

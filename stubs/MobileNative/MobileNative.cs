// Stand-in for the mobile-native plug-ins (UM_* services, MNP, MobileNativeMessage,
// MobileNativeRateUs, SA.Common.Pattern.Singleton): dialogs wait for the player, local
// notifications are printed, the leaderboard keeps the best score and reports it,
// purchases are never made.
using System;
using System.Collections.Generic;
using Stubs;
using UnityEngine;

namespace SA.Common.Pattern
{
    public class Singleton<T> where T : new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }
}

public enum MNDialogResult
{
    RATE,
    REMIND,
    DECLINE,
    YES,
    NO,
}

public class MobileNativeMessage
{
    public MobileNativeMessage(string title, string message)
    {
        NativeDialogs.Show(title, message, new[] { "OK" }, b => { });
    }
}

public class MobileNativeRateUs
{
    private readonly string title;
    private readonly string message;
    private readonly string[] buttons;
    private string appUrl;

    public event Action<MNDialogResult> OnComplete;

    public MobileNativeRateUs(string title, string message, string rate, string remind, string decline)
    {
        this.title = title;
        this.message = message;
        buttons = new[] { rate, remind, decline };
    }

    public void SetAppleId(string appleId)
    {
    }

    public void SetAndroidAppUrl(string url)
    {
        appUrl = url;
    }

    /// <summary>Buttons 0, 1, 2 answer RATE (the store page opens), REMIND, DECLINE.</summary>
    public void Start()
    {
        NativeDialogs.Show(title, message, buttons, b =>
        {
            var result = new[] { MNDialogResult.RATE, MNDialogResult.REMIND, MNDialogResult.DECLINE }[b];
            if (result == MNDialogResult.RATE)
            {
                Application.OpenURL(appUrl);
            }
            OnComplete?.Invoke(result);
        });
    }
}

public static class MNP
{
    public static void ShowPreloader(string title, string message)
    {
        Console.WriteLine("[loading] " + title);
    }

    public static void HidePreloader()
    {
    }
}

public class UM_NotificationController : SA.Common.Pattern.Singleton<UM_NotificationController>
{
    public void CancelAllLocalNotifications()
    {
    }

    public void ScheduleLocalNotification(string title, string message, long seconds)
    {
        Console.WriteLine("[notification in " + seconds + " s] " + message);
    }
}

public enum UM_TimeSpan
{
    ALL_TIME,
}

public enum UM_CollectionType
{
    GLOBAL,
    PUBLIC,
}

public class UM_Score
{
    public long LongScore;
}

public class UM_Error
{
    public int Code;
    public string Description;
}

public class UM_Leaderboard
{
    internal long best;

    public UM_Score GetCurrentPlayerScore(UM_TimeSpan span, UM_CollectionType collection)
    {
        // span and collection are ignored here. The score is the highest one submitted to this
        // board during this run, or 0 before any submission, whereas the real service answers for
        // the requested time span and collection.
        return new UM_Score { LongScore = best };
    }
}

public class UM_LeaderboardResult
{
    public bool IsSucceeded = true;
    public UM_Leaderboard Leaderboard;
    public UM_Error Error;
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager>
{
    private readonly Dictionary<string, UM_Leaderboard> boards = new Dictionary<string, UM_Leaderboard>();

    public static event Action<UM_LeaderboardResult> ActionScoreSubmitted;

    /// <summary>Keeps the best score of each leaderboard and reports it.</summary>
    public void SubmitScore(string leaderboardId, long score)
    {
        if (!boards.TryGetValue(leaderboardId, out UM_Leaderboard board))
        {
            board = boards[leaderboardId] = new UM_Leaderboard();
        }
        board.best = Math.Max(board.best, score);
        Console.WriteLine("[leaderboard] " + leaderboardId + " " + score);
        ActionScoreSubmitted?.Invoke(new UM_LeaderboardResult { Leaderboard = board });
    }
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_InAppProduct
{
    public string id;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

/// <summary>No store is connected, so neither event is ever raised.</summary>
public class UM_InAppPurchaseManager
{
    public static readonly UM_InAppPurchaseManager Client = new UM_InAppPurchaseManager();

    public event Action<UM_BillingConnectionResult> OnServiceConnected;

    public event Action<UM_PurchaseResult> OnPurchaseFinished;
}

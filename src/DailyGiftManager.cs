/*
 * Drives a daily-gift panel that slides over the menu. Start sizes it to the canvas and parks it
 * half a canvas height up, and show slides it down or back. clickGift grants one random reward per
 * day, saves it to PlayerPrefs and runs a tween sequence that ends in playParticle. The reminder
 * button stays disabled from clickGift until playParticle re-enables it.
 */
using DG.Tweening;
using MenuBarouch;
using UnityEngine;
using UnityEngine.UI;

public class DailyGiftManager : MonoBehaviour {
    public GameObject buttons_panel;
    public GameObject reminders_panel;
    public GameObject gotgift_panel;

    public MenuManager menuManager;

    public ParticleSystem particleToPlay;

    public Text rewardsReminder;

    public GameObject canvasOb;

    public SoundManager soundManager;

    void Start() {
        RectTransform CanvasRect = (RectTransform)canvasOb.transform;
        RectTransform rectTransform = (RectTransform)transform;
        rectTransform.sizeDelta = new Vector2(CanvasRect.rect.width, CanvasRect.rect.height);
        transform.position = new Vector2(0, CanvasRect.rect.height / 2);
    }

    public void show(bool down) {
        soundManager.BtnClickNormal();

        RectTransform rectTransform = (RectTransform)transform;
        // Negative half height slides the panel down into view; positive half height sends it back
        // to the parked position set in Start.
        float y = -1 * rectTransform.rect.height / 2;
        if (!down) {
            y = rectTransform.rect.height / 2;
        }

        // Opening resets the gift state: the mask fades out, and the got-gift panel collapses to
        // zero scale at once so the next clickGift can scale it up from nothing.
        if (down) {
            float openTime = 0.2f;

            Image reminderMask = reminders_panel.GetComponentInChildren<Image>();
            reminderMask.DOFade(0f, openTime);
            gotgift_panel.transform.DOScale(new Vector3(0, 0, 0), 0f);

            reminders_panel.SetActive(false);
            gotgift_panel.SetActive(false);
            buttons_panel.SetActive(true);


        }
        transform.DOLocalMoveY(y, 0.3f);

    }


    public void clickGift() {
        // One gift a day: once today's gift is taken, the gift is not given again.
        if (Util.TodayGift()) {
            return;
        }
        soundManager.BtnGoInGift();

        // The reward and today's date are saved before any animation runs.
        GetRewardsAndSave();

        Sequence menuNextSequence = DOTween.Sequence();
        float openTime = 0.2f;
        reminders_panel.SetActive(true);
        
        Image reminderMask = reminders_panel.GetComponentInChildren<Image>();
        Button btn = reminders_panel.GetComponentInChildren<Button>();
        // Disabled until playParticle runs at the end of the sequence.
        btn.enabled = false;

        // menu jobs
        menuManager.GoOut(buttons_panel, openTime, 0f);
        buttons_panel.SetActive(false);

        menuManager.GoIn(reminders_panel, openTime, openTime);
        // The sequence plays the 0.6 s scale-up, then the 0.5 s mask fade, and calls playParticle
        // only after both finish.
        menuNextSequence.Append(gotgift_panel.transform.DOScale(new Vector3(1, 1, 1), 0.6f));
        gotgift_panel.SetActive(true);

        menuNextSequence.Append(reminderMask.DOFade(1f,0.5f))
            .OnComplete(playParticle);

    }

    private void playParticle() {
        soundManager.BtnOpenGift();

        // Calling Play only when the system is idle avoids restarting a running effect.
        if (!particleToPlay.isPlaying) {
            particleToPlay.Play();
        }

        Button btn = reminders_panel.GetComponentInChildren<Button>();
        btn.enabled = true;

    }

    private void GetRewardsAndSave() {

        // The int overload of Random.Range excludes its upper bound, so the cast receives 0 to 3.
        Util.DailyGiftType gType = (Util.DailyGiftType)Random.Range(0, 4);
        int coins = 0;
        if (gType == Util.DailyGiftType.Coins) {
            // The int overload gives 10 to 54 coins; a missing "coins" key reads as 0.
            coins = Random.Range(10, 55);
            PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + coins);
        }

        // The date and reward type are saved together so the chosen gift for the day is stored
        // with it.
        PlayerPrefs.SetString(Util.DAILY_LOGIN_DATE_KEY, Util.TodayDateString());
        PlayerPrefs.SetInt(Util.DAILY_LOGIN_REWARD_TYPE_KEY, (int)gType);

        string reminder = string.Empty;
        switch (gType) {
            case Util.DailyGiftType.ClueHalf:
                reminder += "解锁每条线索只需要5个金币,仅在今日";
                break;
            case Util.DailyGiftType.Coins:
                reminder += "获得" + coins + "个金币";
                break;
            case Util.DailyGiftType.PurchaseDiscount:
                reminder += "购买金币翻倍,仅在今日！";
                break;
            case Util.DailyGiftType.ShareRewards:
                reminder += "进行任何分享可得" + Util.DailyGiftRewardCoins + "个金币,仅在今日";
                break;
        }

        rewardsReminder.text = reminder;
    }


    public void hide() {
        menuManager.HideDailyGift();
    }
}

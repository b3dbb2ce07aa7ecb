/*
 * Runs the level-complete panel. Start fills the list of praise strings, and it must run before
 * the panel is shown. `startUpOrDown(false, …)` submits the finished level as a leaderboard score,
 * logs the level finish, fills the texts and tweens the panel into place. `OnComplete` then shows
 * the buttons, plays the particles and may open a rating prompt. `startUpOrDown(true, …)` slides
 * the panel up to its full height and fades the check mark. `finishedLevel` and `haveNextLevel`
 * must be set by the caller before showing the panel, because both the texts and the choice of
 * buttons read them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;
using Umeng;

public class SuccManager : MonoBehaviour
{
	/// <summary>
	/// Decides in OnComplete whether the next-level button or the no-more-levels object is shown.
	/// </summary>
	public bool haveNextLevel = true;
	
	public ParticleSystem succParticleSystem;
	
	public Image checkMark;

	public Text levelText;

	public GameObject buttons;

	public GameObject nextLevelBtn;

	public AudioClip succSound;

	public GameObject noMoreLevel;

	public SoundManager soundManager;

    public Text GoodWordsGO;

    public RateUsManager ratesManager;

    /// <summary>
    /// Used for the leaderboard score, the analytics event, the title text and the rating threshold
    /// in OnComplete.
    /// </summary>
    public int finishedLevel;

    private List<string> goodWords;

	// Use this for initialization
	void Start ()
	{
        // Fourteen fixed strings; startUpOrDown picks one at random each time the panel is shown.
        goodWords = new List<string>();
        goodWords.Add("太棒了!");
        goodWords.Add("你真是个天才!");
        goodWords.Add("你一定是个学霸!");
        goodWords.Add("棒极了!");
        goodWords.Add("厉害,简直不敢相信我的眼睛!");
        goodWords.Add("亲,棒棒哒！");
        goodWords.Add("点一百个赞给你!");
        goodWords.Add("汉学大师就是说你吧!");
        goodWords.Add("聪明的人看上去格外的美!");
        goodWords.Add("知识的气质在你身上完美体现!");
        goodWords.Add("你真是才高八斗，学富五车!");
        goodWords.Add("你真是文韬武略，智勇双全!");
        goodWords.Add("上知天文，下知地理就是你！");
        goodWords.Add("好厉害,你真酷!");
        
    }

    void OnComplete()
    {
        buttons.SetActive(true);
        if (haveNextLevel)
        {
            nextLevelBtn.SetActive(true);
        }
        else
        {
            noMoreLevel.SetActive(true);
        }
        
        // The particle system starts only when it is not already playing, so repeated completions
        // do not restart it.
        if (!succParticleSystem.isPlaying)
        {
            succParticleSystem.Play();
        }
        Debug.Log("play particle ");

        // The rating prompt needs a finished level of 2 or more and appears only while the native
        // rating request has not been disabled.
        if (finishedLevel >= 2 && !MobileNativeRatingRequest.IsRatingRequestDisabled())
        {
            PopRates();
        }
    }

    void gotoRate()
    {
        MobileNativeRatingRequest.RequestRating();
    }

    void PopRates()
    {
        soundManager.BtnClickNormal();
        // Both the yes and the never choices open the native rating request, and with laterText
        // set to null the prompt offers only those two choices.
        ratesManager.YesMethod = gotoRate;
        ratesManager.NeverMethod = gotoRate;
        ratesManager.yesText = "点个赞";
        ratesManager.neverText = "吐个槽";
        ratesManager.laterText = null;
        ratesManager.title = "喜欢这款老少皆宜，增长知识的游戏吗,去评价一下吧?据说评价后的人会变的更美呢!";
        ratesManager.PromptPopup();
    }

    public void startUpOrDown(bool up, float time, TweenCallback callback = null)
    {
        Sequence mySequence = DOTween.Sequence();
        RectTransform rect = this.transform as RectTransform;
      
            // Buttons are hidden in both directions; only OnComplete turns them back on.
            buttons.SetActive(false);
            nextLevelBtn.SetActive(false);
            float splitTime = 0.8f;
            float targetPos = 0;
            if (up)
            {

                targetPos = rect.rect.height;

                // OnComplete is attached to the whole sequence, not to the move tween, so the
                // callback fires after the 0.8 s move and the 0.5 s check-mark fade, about 1.3 s
                // in total.
                mySequence.Append(transform.DOLocalMoveY(targetPos, splitTime).SetEase(Ease.InCubic)).OnComplete(callback);
                mySequence.Append(checkMark.DOFade(0, 0.5f));
            }
            else
            {
            
            // The handler is unsubscribed before it is subscribed, so showing the panel many times
            // leaves a single subscription on the static event.
            UM_GameServiceManager.ActionScoreSubmitted -= HandleActionScoreSubmitted;
            UM_GameServiceManager.ActionScoreSubmitted += HandleActionScoreSubmitted;
            SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance.SubmitScore("toplevel", finishedLevel);

            soundManager.PlaySoundLevelUp();
            // Random.Range with ints excludes the upper bound, so the index is between 0 and 13.
            string goodWord = goodWords[Random.Range(0, goodWords.Count)];
            levelText.text = "第" + finishedLevel+ "关完成";
            GoodWordsGO.text = goodWord;
            GA.FinishLevel("" + finishedLevel);
            // Zero-length fades make the check mark and both texts invisible before the slide, so
            // they fade in only after the panel arrives.
            mySequence.Append(checkMark.DOFade(0, 0));
            mySequence.Append(levelText.DOFade(0, 0));
            mySequence.Append(GoodWordsGO.DOFade(0, 0));
            // targetPos stays 0 on this path, so the panel slides back to its resting local y.
            mySequence.Append(transform.DOLocalMoveY(targetPos, splitTime).SetEase(Ease.InSine));
                mySequence.Append(levelText.DOFade(1, 0.5f));
                mySequence.Append(GoodWordsGO.DOFade(1, 0.2f));
                // This OnComplete also applies to the whole sequence: 0.8 + 0.5 + 0.2 + 1 = 2.5 s
                // after Play, the buttons and particles appear.
                mySequence.Append(checkMark.DOFade(1,1)).OnComplete(OnComplete);
          }
       
        mySequence.Play();
    }
    private void HandleActionScoreSubmitted(UM_LeaderboardResult res)
    {
        if (res.IsSucceeded)
        {
            // Only on success is the player's all-time public score read back, for the log.
            UM_Score score = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.PUBLIC);

            Debug.Log("Score submitted, new player high score: " + score.LongScore);
        }
        else
        {
            Debug.Log("Score submission failed: " + res.Error.Code + " / " + res.Error.Description);
        }
    }
}

using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MenuBarouch
{
    /// <summary>
    /// The menu flow of the crossword scene: menu, level list, game, success panel, and the
    /// panels that slide in over them.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        public GameObject menuPanel;
        public GameObject levelsPanel;
        public CrossManager crossManager;
        public SuccManager succManager;
        public ShareManager shareManager;
        public PurchaseManager purchaseManager;
        public DailyGiftManager dailyGiftManager;
        public string wordSceneName;

        /// <summary>
        /// Plays the level stored under "level"; the game panel starts it when it is enabled.
        /// </summary>
        public void GoToGame()
        {
            menuPanel.SetActive(false);
            levelsPanel.SetActive(false);
            crossManager.gameObject.SetActive(false);
            crossManager.selectedLevel = PlayerPrefs.GetInt("level");
            crossManager.gameObject.SetActive(true);
        }

        public void GoToMenu()
        {
            crossManager.gameObject.SetActive(false);
            levelsPanel.SetActive(false);
            succManager.startUpOrDown(true, 0.8f);
            menuPanel.SetActive(true);
        }

        public void GoToSucc(int level, bool hasNextLevel)
        {
            succManager.finishedLevel = level;
            succManager.haveNextLevel = hasNextLevel;
            succManager.startUpOrDown(false, 0.8f);
        }

        public void GoToNextLevel()
        {
            succManager.startUpOrDown(true, 0.8f, GoToGame);
        }

        public void GoToWordMainScene()
        {
            SceneManager.LoadScene(wordSceneName);
        }

        public void ShowShare(string title, string text, Texture2D texture)
        {
            shareManager.shareTitle = title;
            shareManager.shareContent = text;
            shareManager.imageTexture = texture;
            shareManager.show(true);
        }

        public void ShowPurchase(string direction)
        {
            purchaseManager.show(direction == "down");
        }

        public void HideDailyGift()
        {
            dailyGiftManager.show(false);
        }

        /// <summary>
        /// The panel grows in from nothing after the delay.
        /// </summary>
        public void GoIn(GameObject panel, float time, float delay)
        {
            panel.transform.localScale = Vector3.zero;
            panel.transform.DOScale(Vector3.one, time).SetDelay(delay);
        }

        /// <summary>
        /// The panel shrinks away after the delay, and is back at full size once gone.
        /// </summary>
        public void GoOut(GameObject panel, float time, float delay)
        {
            panel.transform.DOScale(Vector3.zero, time).SetDelay(delay)
                .OnComplete(() => panel.transform.localScale = Vector3.one);
        }
    }
}

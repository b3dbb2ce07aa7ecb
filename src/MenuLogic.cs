/*
 * On each enable, shows the first-time menu, fills the five title labels with one character each,
 * and hides the banner through Util. Util.SHICI picks the first two characters; the last three are
 * fixed.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuLogic : MonoBehaviour {
    public GameObject FirstTimeMenu;
    public GameObject GameOverMenu;
    public Transform Title;

    public RateUsManager ratesManager;

    public Text M;

    public Text A;
    public Text T;
    public Text H;
    public Text S;

    private bool bannerHide;

    void Start() {
    }

    void Awake() {
    }
    
    public void OnEnable() {
        FirstTimeMenu.SetActive(true);
        // The flag selects which pair of characters opens the title.
        if (Util.SHICI) {
            M.text = "诗";
            A.text = "词";
        }
        else {
            M.text = "成";
            A.text = "语";
        }
        T.text = "飞";
        H.text = "花";
        S.text = "令";
        Util.BannerHide();
    }
    public void OnDisable() {
    }

    void Update() {
        if (Util.freeVersion)
            return;
    }

    

}

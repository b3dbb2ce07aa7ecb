/*
 * Plays the game's sound effects as one-shots through the AudioSource on the same GameObject. The
 * mute setting lives in the PlayerPrefs key "soundOff": 0 or an unset key means sound on, and any
 * other value means muted. Every play method first calls `CheckEnable`, so a change to that key
 * always takes effect on the next sound. `ToggleSound` flips the key and swaps the sound icon.
 * Besides single clips, some methods rotate through sounds using per-instance state: `PlayDoReMi`
 * cycles through ten clips, and `PlaySoundBtn` and `PlaySoundGood` each alternate between two.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SoundManager : MonoBehaviour
{
    public AudioClip btnClickNormal;

    public AudioClip payCoins;

	public AudioClip btnClickSound1;

	public AudioClip btnClickSound2;

	public AudioClip goodAnswerSound1;

	public AudioClip goodAnswerSound2;

	public AudioClip falsedAnswerSound;

	public AudioClip succSound;

    public AudioClip goInGift;

    public AudioClip openGift;

    public AudioClip takePhoto;

    
    public AudioClip do1;

    public AudioClip re;

    public AudioClip mi;

    public AudioClip fa;

    public AudioClip so;

    public AudioClip la;

    public AudioClip xi;

    public AudioClip do2;

    public AudioClip do3;
    public AudioClip do4;

    public Sprite soundOnIcon;

    public Sprite soundOffIcon;

    public GameObject soundImage;

    /// <summary>
    /// Position in the ten-clip cycle of PlayDoReMi, from 0 to 9.
    /// </summary>
    private int lastPlayIndex = 0;

    void Start()
    {
        // The mute and the settings icon follow the saved flag.
        CheckEnable();
        // Start checks soundImage for null, so a SoundManager without an icon object can still set
        // its mute state here.
        if (soundImage != null && GetComponent<AudioSource>().mute)
        {
            soundImage.GetComponent<Image>().sprite = soundOffIcon;
        }
    }

    /// <summary>
    /// Both alternation flags start false, so the first call of PlaySoundBtn plays btnClickSound2
    /// and the first call of PlaySoundGood plays goodAnswerSound2.
    /// </summary>
    private bool playBtnOnce = false;

    private bool playSuccOnce = false;

    public void PlayDoReMi()
    {
        // Each call plays one clip and then advances. After index 9 (do4) the counter becomes 10
        // and wraps to 0, so the eleventh call plays do1 again.
        switch(lastPlayIndex)
        {
            case 0:
                this.GetComponent<AudioSource>().PlayOneShot(do1);
                break;
            case 1:
                this.GetComponent<AudioSource>().PlayOneShot(re);
                break;
            case 2:
                this.GetComponent<AudioSource>().PlayOneShot(mi);
                break;
            case 3:
                this.GetComponent<AudioSource>().PlayOneShot(fa);
                break;
            case 4:
                this.GetComponent<AudioSource>().PlayOneShot(so);
                break;
            case 5:
                this.GetComponent<AudioSource>().PlayOneShot(la);
                break;
            case 6:
                this.GetComponent<AudioSource>().PlayOneShot(xi);
                break;
            case 7:
                this.GetComponent<AudioSource>().PlayOneShot(do2);
                break;
            case 8:
                this.GetComponent<AudioSource>().PlayOneShot(do3);
                break;
            case 9:
                this.GetComponent<AudioSource>().PlayOneShot(do4);
                break;
        }

        lastPlayIndex++;
        if(lastPlayIndex > 9)
        {
            lastPlayIndex = 0;
        }
    }

    void CheckEnable()
    {
        // GetInt returns 0 for a missing key, so sound starts unmuted on a fresh install.
        int soundOff = PlayerPrefs.GetInt("soundOff");
        if (soundOff == 0)
        {
            GetComponent<AudioSource>().mute = false;
        }
        else
        {
            GetComponent<AudioSource>().mute = true;
        }
    }


    public void ToggleSound()
    {
        // The stored flag, not the AudioSource's current mute state, decides the direction of the
        // toggle.
        int soundOff = PlayerPrefs.GetInt("soundOff");
        if(soundOff == 0)
        {
            this.GetComponent<AudioSource>().mute = true;
            soundImage.GetComponent<Image>().sprite = soundOffIcon;
            // Saving 1 makes every later CheckEnable keep the source muted, even after a restart.
            PlayerPrefs.SetInt("soundOff", 1);
        }
        else
        {
            // BtnClickNormal reapplies the saved flag, which is still 1 at this point, so the
            // source is muted when this click is issued.
            BtnClickNormal();
            this.GetComponent<AudioSource>().mute = false;
            soundImage.GetComponent<Image>().sprite = soundOnIcon;
            PlayerPrefs.SetInt("soundOff", 0);
        }
    }


    
    void Update()
    {
    }
    
    public void BtnGoInGift()
    {
       
        // CheckEnable is rerun before every clip, so changes to "soundOff" made elsewhere apply
        // without calling ToggleSound.
        CheckEnable();
        GetComponent<AudioSource>().PlayOneShot(goInGift);
    }
    public void BtnTakePhoto()
    {

        CheckEnable();
        GetComponent<AudioSource>().PlayOneShot(takePhoto);
    }
    public void BtnOpenGift()
    {
        CheckEnable();
        GetComponent<AudioSource>().PlayOneShot(openGift);
    }
    public void BtnClickNormal()
    {
        CheckEnable();
        GetComponent<AudioSource>().PlayOneShot(btnClickNormal);
    }
    public void BtnClickCoins()
    {
        CheckEnable();
        GetComponent<AudioSource>().PlayOneShot(payCoins);
    }


    public void PlaySoundFalse()
    {
        CheckEnable();
        GetComponent<AudioSource>().PlayOneShot(falsedAnswerSound);
    }

    public void PlaySoundFocus()
    {
        CheckEnable();
        // Plays the same clip as BtnClickNormal.
        GetComponent<AudioSource>().PlayOneShot(btnClickNormal);
    }

    public void PlaySoundBtn()
    {
        CheckEnable();
        if(playBtnOnce)
        {
            GetComponent<AudioSource>().PlayOneShot(btnClickSound1);
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(btnClickSound2);

        }

        // The flag flips after each call, so the two clips strictly alternate.
        playBtnOnce = !playBtnOnce;
    }

    public void PlaySoundGood()
    {
        CheckEnable();
        if(playSuccOnce)
        {
            GetComponent<AudioSource>().PlayOneShot(goodAnswerSound1);
        }
        else
        {
            GetComponent<AudioSource>().PlayOneShot(goodAnswerSound2);

        }

        // Same alternation as PlaySoundBtn, with its own flag, so the two sequences do not affect
        // each other.
        playSuccOnce = !playSuccOnce;
    }

    public void PlaySoundLevelUp()
    {
        CheckEnable();
        GetComponent<AudioSource>().PlayOneShot(succSound);
    }

}

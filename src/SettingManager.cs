using UnityEngine;
using UnityEngine.UI;
using AppAdvisory.AspectRatio;
using DG.Tweening;

public class SettingManager : MonoBehaviour
{
    public GameObject RemoveAdBtn;
    public GameObject RestoreAdBtn;


    // Use this for initialization
    void Start () {

        if (Util.IsAdRemoved())
        {
            RemoveAdBtn.SetActive(false);
            RestoreAdBtn.SetActive(false);
        }

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    
}

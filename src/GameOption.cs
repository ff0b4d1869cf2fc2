using UnityEngine;

public class GameOption : MonoBehaviour
{
    private BannerAddImp _BannerAddImp;
    // Use this for initialization
    void Start()
    {
       _BannerAddImp = GetComponent<BannerAddImp>();
    }
	
    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        // Runs every GUI pass, so the banner position follows the current screen width.
        _BannerAddImp.SetXAndY(true, Screen.width, 80, true);
    }
}

// Stand-in for the ad service: the scene's ad controller. It shows no ads.
using UnityEngine;

public class AD_Controller : MonoBehaviour
{
    public void showBanner() { }
    public void hideBanner() { }
    public void loadFullAD() { }
    public void showFullAD() { }
}

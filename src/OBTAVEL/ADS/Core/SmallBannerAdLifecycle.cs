using GoogleMobileAds.Api;
using OBTAVEL.SceneManagement;

namespace OBTAVEL.ADS.Core
{
    // Shows or hides the small banner on each scene switch, at the position chosen for the scene.
    public class SmallBannerAdLifecycle : IFadeReceiver
    {
        private readonly BannerView banner = new BannerView(GoogleMobileAds.Api.AdPosition.Top);

        // Registers one instance of the most derived lifecycle, unless a subclass's own awake already did.
        [AwakeStatic]
        public static void StaticAwake()
        {
            if (AwakeStatic.CreateDefault(typeof(SmallBannerAdLifecycle)) is IFadeReceiver receiver)
            {
                ServiceFade.AddReceiver(receiver);
            }
        }

        protected virtual bool IsVisibleOnScene(string sceneName)
        {
            return true;
        }

        protected virtual AdPosition GetPositionOnScene(string sceneName)
        {
            return AdPosition.Top;
        }

        public void OnSceneSwitched(string sceneName)
        {
            if (!IsVisibleOnScene(sceneName))
            {
                banner.Hide();
                return;
            }
            banner.SetPosition(GetPositionOnScene(sceneName).ToService());
            banner.Show();
        }
    }
}

using GoogleMobileAds.Api;
using OBTAVEL.SceneManagement;

namespace OBTAVEL.ADS.Core
{
    // Shows or hides the native banner on each scene switch (by default it shows on every scene).
    public class NativeBannerAdLifecycle : IFadeReceiver
    {
        private readonly CustomNativeTemplateAd nativeAd = new CustomNativeTemplateAd();

        // Registers one instance of the most derived lifecycle, unless a subclass's own awake already did.
        [AwakeStatic]
        public static void StaticAwake()
        {
            if (AwakeStatic.CreateDefault(typeof(NativeBannerAdLifecycle)) is IFadeReceiver receiver)
            {
                ServiceFade.AddReceiver(receiver);
            }
        }

        protected virtual bool IsVisibleOnScene(string sceneName)
        {
            return true;
        }

        public void OnSceneSwitched(string sceneName)
        {
            if (IsVisibleOnScene(sceneName))
            {
                nativeAd.Show();
            }
            else
            {
                nativeAd.Hide();
            }
        }
    }
}

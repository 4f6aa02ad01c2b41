using OBTAVEL.SceneManagement;

namespace RateMePlugin
{
    // Leaving a listed scene opens the rate-me scene instead of the one asked for.
    public abstract class RataMeBaseOffer : RedirectSceneOffer
    {
    }
}

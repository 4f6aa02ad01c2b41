using OBTAVEL.SceneManagement;

namespace OBTAVEL.PurchaseDialogue
{
    // Leaving a listed scene opens the purchase dialogue scene instead of the one asked for.
    public abstract class PurchaseBaseOffer : RedirectSceneOffer
    {
    }
}

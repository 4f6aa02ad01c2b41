using System.Collections.Generic;
using OBTAVEL.SceneManagement;

namespace OBTAVEL.PurchaseDialogue
{
    // Leaving a listed scene opens the purchase dialogue scene instead of the one asked for.
    public abstract class PurchaseBaseOffer : ISceneOffer
    {
        public abstract HashSet<string> ScenesList();

        public abstract string OfferScene();

        public string Redirect(string from, string to)
        {
            return ScenesList().Contains(from) ? OfferScene() : to;
        }

        public void BeforeLoad(string from, string to)
        {
        }
    }
}

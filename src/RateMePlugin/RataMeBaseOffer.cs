using System.Collections.Generic;
using OBTAVEL.SceneManagement;

namespace RateMePlugin
{
    // Leaving a listed scene opens the rate-me scene instead of the one asked for.
    public abstract class RataMeBaseOffer : ISceneOffer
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

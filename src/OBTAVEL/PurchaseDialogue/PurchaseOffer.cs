/*
 * Points the purchase offer at PurchaseMeNew; its scene set is never filled in this class, so
 * ScenesList returns an empty set, the same instance on each call.
 */
using System.Collections.Generic;
using OBTAVEL.PurchaseDialogue;
using OBTAVEL.SceneManagement;

namespace OBTAVEL.PurchaseDialogue
{
    [InitializeSceneOffer]
    public class PurchaseOffer : PurchaseBaseOffer
    {
        private readonly HashSet<string> purchase_dialogue_after = new HashSet<string> ();

        public override HashSet<string> ScenesList ()
        {
            return purchase_dialogue_after;
        }

        public override string OfferScene ()
        {
            return Scenes.PurchaseMeNew.ToString ();
        }
    }
}

/*
 * Supplies InterstitialAdsBaseOffer with a set of scene names built once in the constructor;
 * ScenesList returns that same set each time, so any change a caller makes to it persists.
 */
using System.Collections.Generic;
using OBTAVEL.ADS;
using OBTAVEL.ADS.Core;

namespace OBTAVEL.SceneManagement
{
    #region Interstitial

    [InitializeSceneOffer]
    public class InterstitialAdsOffer : InterstitialAdsBaseOffer
    {
        /// <summary>
        /// Lookups against it use exact, case-sensitive string equality.
        /// </summary>
        private readonly HashSet<string> not_allowed_interstitial;

        public InterstitialAdsOffer ()
        {
            HashSet<string> list = new HashSet<string>();

            // HashSet ignores a name that is already present, so repeats here are harmless.
            list.Add ( Scenes.None );
            list.Add ( Scenes.MainMenu );
            list.Add ( Scenes.RateMeScene );
            list.Add ( Scenes.PurchaseMeNew );

            list.Add ( Scenes.HomeADSBox );
            list.Add ( Scenes.s3StopFrames );

            list.Add ( Scenes.s8Hall );
            list.Add ( Scenes.s9Entrance );
            list.Add ( Scenes.s10AirportOutdoor );
            list.Add ( Scenes.s11AirportIndorPart1Entry );
            list.Add ( Scenes.s13AirportIndorPart2TicketsCheck );
            list.Add ( Scenes.s15AirportIndorPart3GetOut );
            list.Add ( Scenes.s16BoardingFlightLanding );
            list.Add ( Scenes.s18AirportIndorPart5Corridor );

            not_allowed_interstitial=list;

        }

        public override HashSet<string> ScenesList()
        {
            return not_allowed_interstitial;
        }
    }



    #endregion
}

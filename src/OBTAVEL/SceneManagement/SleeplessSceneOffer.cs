/*
 * Supplies SleeplessSceneBaseOffer with a fixed set of scene names built once in the constructor;
 * every ScenesList call returns that same instance, so changes a caller makes persist.
 */
using System.Collections.Generic;

namespace OBTAVEL.SceneManagement
{
    #region SleeplessScene

    [InitializeSceneOffer]
    public class SleeplessSceneOffer : SleeplessSceneBaseOffer
    {
        /// <summary>
        /// Lookups use case-sensitive string equality, and re-adding a name has no effect.
        /// </summary>
        private readonly HashSet<string> slepless_scenes;

        public SleeplessSceneOffer ()
        {
            HashSet<string> list = new HashSet<string>();

            list.Add ( Scenes.s2LivingRoom );
            list.Add ( Scenes.s3StopFrames );
            list.Add ( Scenes.s8Hall );
            list.Add ( Scenes.s9Entrance );
            list.Add ( Scenes.s10AirportOutdoor );
            list.Add ( Scenes.s11AirportIndorPart1Entry );
            list.Add ( Scenes.s13AirportIndorPart2TicketsCheck );
            list.Add ( Scenes.s15AirportIndorPart3GetOut );
            list.Add ( Scenes.s16BoardingFlightLanding );
            list.Add ( Scenes.s18AirportIndorPart5Corridor );

            slepless_scenes=list;
        }

        public override HashSet<string> ScenesList()
        {
            return slepless_scenes;
        }
    }

    #endregion
}

/*
 * Gives each loadable scene as an enum value; RateMeContinue turns a stored scene name back into a
 * value with Enum.Parse, so renaming a member breaks that lookup.
 */
namespace OBTAVEL
{
    // The names are the scene names: ToString() is what gets loaded.
    public enum Scenes
    {
        /// <summary>
        /// None is 0, the default of any unset Scenes field.
        /// </summary>
        None,
        MainMenu,
        PurchaseMeNew,
        RateMeScene,
        HomeADSBox,
        s2LivingRoom,
        s3StopFrames,
        s4ChoosingScreen,
        s5FindThings,
        s6ThingsSorting,
        s7CorridorUpdate,
        s8Hall,
        s9Entrance,
        s10AirportOutdoor,
        s11AirportIndorPart1Entry,
        s12BaggageInspection,
        s13AirportIndorPart2TicketsCheck,
        s14FindTheTicket,
        s15AirportIndorPart3GetOut,
        s16BoardingFlightLanding,
        s17AirportIndorPart4Cases,
        s18AirportIndorPart5Corridor
    }
}

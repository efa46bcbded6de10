/*
 * Keys for the UI buttons that UIManager binds. Each name pairs a screen with one of its buttons
 * or, for the shipyard, with a nation, and every value is given explicitly.
 */
namespace SailShips
{
    public enum UIEnums
    {
        none = 0,
        UIBuyObject_Buy = 1,
        UIPopUpPremium_BackButton = 2,
        UIPopUpPremium_CloseButton = 3,
        UIPopUpPremium_Buy10DaysPremium = 4,
        UIPopUpPremium_Buy30DaysPremium = 5,
        UIShipYard_Britain = 6,
        UIShipYard_France = 7,
        UIShipYard_Russia = 8,
        UIShipYard_Netherlands = 9,
        UIShipYard_Sweden = 10,
        UIShipYard_Spain = 11,
        UIShipYard_Usa = 12,
        UIShipYard_Undead = 13,
        UIShipYard_Pirate = 14,
        UIShipYard_Asia = 15
    }
}

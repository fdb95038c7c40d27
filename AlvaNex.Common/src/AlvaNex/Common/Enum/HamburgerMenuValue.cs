namespace AlvaNex.Common.Enum
{
    /// <summary>
    /// Ids of the hamburger menu items; the home tiles publish these to run a menu item.
    /// </summary>
    public enum HamburgerMenuValue
    {
        Home = 0,
        Connect = 1,
        PumpReplacement = 2,
        Documents = 3,
        EShop = 4,
        Cockpit = 5,
        Configuration = 6,
        Log = 7,
        Contact = 8,
        About = 9,
        AppSettings = 10,
    }
}

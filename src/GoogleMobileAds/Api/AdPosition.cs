namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the position of the ads, e.g. displayed at the top of the screen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Display ads on the top of the screen, centered horizontally.
        /// </summary>
        Top = 0,
        
        /// <summary>
        /// Display ads on the bottom of the screen, centered horizontally.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Display ads on the top left corner of the screen.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Display ads on the top right corner of the screen.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Display ads on the bottom left corner of the screen.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Display ads on the bottom right corner of the screen.
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// Display ads in the center of the screen.
        /// </summary>
        Center = 6
    }
}

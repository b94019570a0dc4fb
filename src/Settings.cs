namespace ScottsUtils.Settings
{
    /// <summary>
    /// The saver's settings.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// How many ticks a ball takes to cross one cell.
        /// </summary>
        public static int SettingSpeed = 8;
    }
}

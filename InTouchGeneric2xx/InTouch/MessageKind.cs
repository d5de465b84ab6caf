namespace InTouch
{
    public enum MessageKind
    {
        Unknown,
        Error,
        Experience,
        Pub,
        SmartWinter,
        Maintenance,
        Filtration,
        Economy,
        Watercare
    }

    public enum AccessoryIconType
    {
        none,
        details,
        close
    }

    public static class Messages
    {
        public static class NewsLanguageCode
        {
            public const int EN = 0;
            public const int FR = 1;
        }
    }
}

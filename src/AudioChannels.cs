public enum AudioChannels
{
    Left,
    Right,
    Both
}

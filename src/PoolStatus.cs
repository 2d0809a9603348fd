public enum PoolStatus
{
    Ready,
    Play,
    Recycle
}

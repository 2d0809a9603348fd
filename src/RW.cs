/// <summary>
/// The input of player 0.
/// </summary>
public static class RW
{
    public static Rewired.Player Input
    {
        get
        {
            return Rewired.ReInput.players.GetPlayer(0);
        }
    }
}

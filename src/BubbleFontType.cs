/// <summary>
/// Kinds of floating numbers (keys of the table passed to UIManager.PlayBubbleFont); the talk
/// panels pass mood as 0 and heart as 4.
/// </summary>
public enum BubbleFontType
{
    bft_mood = 0,
    bft_hungery = 1,
    bft_healthy = 2,
    bft_action = 3,
    bft_Heart = 4,
    bft_gold = 5,
}

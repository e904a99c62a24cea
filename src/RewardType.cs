/// <summary>
/// GiftMenu picks a reward by position and rewardSprites is indexed by it, so add new rewards at
/// the end.
/// </summary>
public enum RewardType
{
    Coins,
    Stars,
    Bomb,
    Hint,
    Shuffle,
    AddTime,
    ThreePack
}

/// <summary>
/// Chooses whether TimeBasedItem pays through FreeReward or through VideoReward.
/// </summary>
public enum TypeOfReward
{
    Free,
    Video
}

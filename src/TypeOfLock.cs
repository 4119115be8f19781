/// <summary>
/// Simple locks open by watching a video; Shop locks open by buying.
/// </summary>
public enum TypeOfLock
{
    Simple,
    Shop
}

/// <summary>
/// The three round types that Game builds; Taxi has its own TaxiGame instead.
/// </summary>
public enum GameType
{
    LimitedFuel,
    CollectedItem,
    Checkpoints
}

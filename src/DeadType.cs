/// <summary>
/// What killed the creature whose remains a DeadController plays.
/// </summary>
public enum DeadType
{
    Shield,
    Magnet
}

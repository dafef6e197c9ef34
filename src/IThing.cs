/// <summary>
/// Contract for in-game things identified by a settable name.
/// </summary>
interface IThing
{
    string Name { get; set; }
}

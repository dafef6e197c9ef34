/// <summary>
/// Contract for objects that can be handed another interactive object through Interact.
/// </summary>
public interface IInteractive
{
    void Interact(IInteractive interactiveObject);
}

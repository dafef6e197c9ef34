/// <summary>
/// Contract for something with a settable name that can move in an integer direction and take
/// integer damage.
/// </summary>
public interface ICharacter
{
    string Name { get; set; }

    void Move(int direction);
    void Damage(int dmg);
}

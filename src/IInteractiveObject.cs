/// <summary>
/// Something the player's collider meets; PlayerController consumes only coins.
/// </summary>
public interface IInteractiveObject
{
    InteractiveObjectType Type { get; }
    void Consume();
}

public interface IInteractiveObject
{
    InteractiveObjectType Type { get; }
    void Activate();
    void Deactivate();
    void Consume();
    void Destroy();
}

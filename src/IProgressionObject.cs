/// <summary>
/// Receives the run's progression, 0 at the start to 1 at the end.
/// </summary>
public interface IProgressionObject
{
    void ApplyProgression(float currentProgression);
}

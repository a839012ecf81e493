/// <summary>
/// An int value held in a struct; the value is kept as it is.
/// </summary>
public struct MInt
{
    private int _value;

    public int Value
    {
        get { return _value; }
        set { _value = value; }
    }

    public void Reset(int value)
    {
        _value = value;
    }
}

using MUI;

/// <summary>
/// A panel with no behaviour of its own (main menu, pause, empty); its type is
/// set on the object.
/// </summary>
public class UI_Panel_Basic : MView<UIGamePlayPanel>
{
    public UIGamePlayPanel panelType;

    public override UIGamePlayPanel Type
    {
        get { return panelType; }
    }
}

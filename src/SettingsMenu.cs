/// <summary>
/// The fields are copied in and out by DataControl.
/// </summary>
public class SettingsMenu : BasicMenu
{
    public bool musicOn;
    public bool soundsOn;
}

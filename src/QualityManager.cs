/// <summary>
/// Holds the graphics quality profile; changing it raises OnQualityProfileChanged.
/// </summary>
public class QualityManager : MSingleton<QualityManager>
{
    private QualityProfile _curerentQualityProfile = QualityProfile.High;

    public QualityProfile curerentQualityProfile
    {
        get { return _curerentQualityProfile; }
        set
        {
            _curerentQualityProfile = value;
            GlobalMessenger.OnQualityProfileChanged();
        }
    }
}

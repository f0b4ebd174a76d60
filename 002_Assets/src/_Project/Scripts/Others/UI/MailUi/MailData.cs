/// <summary>
/// Plain data holder for one mail entry, with every field a string that defaults to null.
/// </summary>
public class MailData
{
    public string id = null;
    public string type = null;
    public string state = null;
    public string title = null;
    public string rewards = null;
    public string content = null;
    public string create_time = null;
}

// Stand-in for the JSONObject library: only named as the argument type of the XPlugin bridge's platform callback.
public class JSONObject
{
}

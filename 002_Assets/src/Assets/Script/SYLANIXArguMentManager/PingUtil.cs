/*
 * Keeps a Unity Ping aimed at the address in ip and grades a ping time into a text color on
 * guiStyle.
 */
using System.Net.Sockets;

using UnityEngine;

public class PingUtil : MonoBehaviour
{
    private Ping ping;
    private string label;
    private GUIStyle guiStyle;
    private bool isNetWorkLose;

    public string ip =string.Empty;

  
    void Start()
    {
       
    }

    void OnGUI()
    {
       
    }

    void SendPing()
    {
        ping = new Ping(this.ip);
    }


    /// <summary>
    /// Thresholds are exclusive: 99 gives green, 100 to 199 give yellow, and 200 or more give red.
    /// </summary>
    void SetColor(int pingValue)
    {
        if (pingValue < 100)
        {
            guiStyle.normal.textColor = new Color(0,1,0);
        }
        else if (pingValue < 200)
        {
            guiStyle.normal.textColor = new Color(1,1,0);
        }
        else
        {
            guiStyle.normal.textColor = new Color(1,0,0);
        }
    }
}

// Engine stand-in: UnityEngine.Ping, a real ICMP echo sent in the background; time is the round trip in ms, -1 until it answers.
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        readonly Task<long> reply;

        public Ping(string address)
        {
            ip = address;
            reply = Task.Run(async () =>
            {
                try
                {
                    using var ping = new System.Net.NetworkInformation.Ping();
                    var r = await ping.SendPingAsync(address, 5000);
                    return r.Status == System.Net.NetworkInformation.IPStatus.Success ? r.RoundtripTime : -1L;
                }
                catch (System.Exception) { return -1L; }
            });
        }

        public string ip { get; private set; }
    }
}

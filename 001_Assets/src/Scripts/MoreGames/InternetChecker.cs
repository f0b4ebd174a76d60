using System;
using UnityEngine;

namespace FenleMex
{
    // Tells whether the device can reach the internet.
    public class InternetChecker
    {
        static InternetChecker instance;

        public static InternetChecker Instance
        {
            get
            {
                if (instance == null)
                    instance = new InternetChecker();
                return instance;
            }
        }

        public void IsConnected(Action<bool> result)
        {
            result(Application.internetReachability != NetworkReachability.NotReachable);
        }
    }
}

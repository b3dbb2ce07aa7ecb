// Stand-in for the Umeng analytics plug-in: every call is printed to the log.
using UnityEngine;

namespace Umeng
{
    public static class GA
    {
        public enum BonusSource
        {
            Source2,
        }

        public enum PaySource
        {
            AppStore,
            支付宝,
        }

        public static void StartLevel(string level)
        {
            Debug.Log("[umeng] start level " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("[umeng] finish level " + level);
        }

        public static void Bonus(double coins, BonusSource source)
        {
            Debug.Log("[umeng] bonus " + coins + " " + source);
        }

        public static void Pay(double cash, PaySource source, double coins)
        {
            Debug.Log("[umeng] pay " + cash + " " + source + " " + coins);
        }

        public static void Use(string item, int amount, double price)
        {
            Debug.Log("[umeng] use " + item + " " + amount + " " + price);
        }
    }
}

/*
 * Keeps gameplay and economy counters for analytics and builds text event messages from them. Init
 * restores lifetime totals and one-shot flags from Storage and caches the current coin balance.
 * The other static methods update session and total counters, or format a message and hand it to
 * SendToGoogle. Session counters live only in static fields and start at zero each run, while
 * totals persist. The games-played total is written on every OneGamePlayed call; the money totals
 * are written only when SaveMoneyData runs on a scene change or a focus change.
 */
using System.Diagnostics.CodeAnalysis;
using DataBase;
using Inputs;
using Popups;
using UnityEngine;
using UnityEngine.SceneManagement;
using Weapons;
using UniArmy;


namespace Managers
{
    public class AnalyticsManager : Manager
    {
        /// <summary>
        /// Session counters are never read from Storage, so they cover only the current run;
        /// GameExit reports them beside the stored totals.
        /// </summary>
        private static int _moneySpentSession;
        private static int _moneySpentTotal;
        private static int _moneyEarnedSession;
        private static int _gamesPlayedSession;
        /// <summary>
        /// Last known coin balance, seeded from ItemsManager.money in Init.
        /// </summary>
        private static int _moneyCached;
        /// <summary>
        /// One-shot flags: each is true once its key exists in Storage, so the matching event is
        /// reported at most once while that key stays stored.
        /// </summary>
        private static bool _statisticsWatched;
        private static bool _moregamesVisited;
        private static bool _storelinkVisited;
        private static int _enemyKilledSession;

        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
        public static int GamesPlayedTotal { get; private set; }
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        public static int moneyEarnedTotal { get; private set; }

        public override void Init()
        {
            base.Init();

            // A missing key means nothing has been recorded yet, so the total starts at 0.
            _moneySpentTotal = Storage.HasKey("mnspnd") ? Storage.GetInt("mnspnd") : 0;
            moneyEarnedTotal = Storage.HasKey("mnernd") ? Storage.GetInt("mnernd") : 0;
            GamesPlayedTotal = Storage.HasKey("gmspld") ? Storage.GetInt("gmspld") : 0;
            // Only the presence of the key matters here; the stored value is not read.
            _statisticsWatched = Storage.HasKey("stwchd");
            _moregamesVisited = Storage.HasKey("mgvstd");
            _storelinkVisited = Storage.HasKey("slvstd");
            _moneyCached = ItemsManager.money;

            // Money totals are written only from these two hooks, so earnings and spending since
            // the last scene change or focus change stay in memory until one of them fires.
            SceneManager.activeSceneChanged += (arg0, scene) => SaveMoneyData();
            FocusManager.onFocusChanged += focus => SaveMoneyData();

            OnInitComplete();
        }

        private void EnemyKilledHandle()
        {
            _enemyKilledSession++;
        }

        private void MoneyChangedHandle()
        {
            if (_moneyCached > ItemsManager.money)
                MoneySpent(_moneyCached - ItemsManager.money);
            else
                MoneyEarned(ItemsManager.money - _moneyCached);

            _moneyCached = ItemsManager.money;
        }


        public static void FirstButtonPressed(string buttonID)
        {
            SendToGoogle("First pressed button: " + buttonID);
        }

        public static void GDPRButtonPressed(bool isYes)
        {
            SendToGoogle("GDPR pressed button: " + (isYes ? "Yes" : "No"));
        }

        public static void GameOverExit(int kills, int money, string weapon)
        {
            var killsDesc = string.Empty;

            // Buckets are checked in order with no else, and at most one matches: kills 12
            // satisfies only 10 < kills < 16 and gives "11-15". Negative kills match none and
            // leave the empty string.
            if (kills == 0) killsDesc = "0";
            if (kills > 0 && kills < 6) killsDesc = "1-5";
            if (kills > 5 && kills < 11) killsDesc = "6-10";
            if (kills > 10 && kills < 16) killsDesc = "11-15";
            if (kills > 15 && kills < 21) killsDesc = "16-20";
            if (kills > 20 && kills < 31) killsDesc = "21-30";
            if (kills > 30 && kills < 41) killsDesc = "31-40";
            if (kills > 40 && kills < 51) killsDesc = "41-50";
            if (kills > 50) killsDesc = ">50";

            SendToGoogle("GO_Exits: (kills:" + killsDesc + "), (money:" + money + "), (weapon:"+ weapon + ")");
        }

        public static void GameOverReload(int kills, int money, string weapon)
        {
            var killsDesc = string.Empty;

            if (kills == 0) killsDesc = "0";
            if (kills > 0 && kills < 6) killsDesc = "1-5";
            if (kills > 5 && kills < 11) killsDesc = "6-10";
            if (kills > 10 && kills < 16) killsDesc = "11-15";
            if (kills > 15 && kills < 21) killsDesc = "16-20";
            if (kills > 20 && kills < 31) killsDesc = "21-30";
            if (kills > 30 && kills < 41) killsDesc = "31-40";
            if (kills > 40 && kills < 51) killsDesc = "41-50";
            if (kills > 50) killsDesc = ">50";

            SendToGoogle("GO_Reloads: (kills:" + killsDesc + "), (weapon:" + weapon + ")");
        }

        public static void GameOverDouble(int kills, int money, string weapon)
        {
            var moneyDesc = string.Empty;

            // These ranges overlap at 100, 200, 300 and 400, and the later check wins: money 100
            // first becomes "50-100" and is then overwritten with "100-200". Exactly 500 gives
            // "400-500", and 501 gives ">500".
            if (money < 50) moneyDesc = "< 50";
            if (money > 49 && money < 101) moneyDesc = "50-100";
            if (money > 99 && money < 201) moneyDesc = "100-200";
            if (money > 199 && money < 301) moneyDesc = "200-300";
            if (money > 299 && money < 401) moneyDesc = "300-400";
            if (money > 399 && money < 501) moneyDesc = "400-500";
            if (money > 500) moneyDesc = ">500";

            SendToGoogle("Doubled coins: (kills:" + kills + "), (money:" + moneyDesc + "), (weapon:" + weapon + ")");
        }

        public static void ItemBought(Outfit outfit)
        {
            // The totals sent are the in-memory values, including money not yet saved by
            // SaveMoneyData.
            SendToGoogle("ItemBought: " + outfit.Name + 
                " (M.earned:" + MoneyString(moneyEarnedTotal) + 
                "), (M.spended:" + MoneyString(_moneySpentTotal) + 
                "), (Kills:" + StatisticsManager.totalKills + 
                "), (Games:" + GamesPlayedTotal + ")");
        }

        public static void AdFor100Coins()
        {
            SendToGoogle("200Coins for Ads: (M.current:" + MoneyString(ItemsManager.money) +
                         "), (M.earned:" + MoneyString(moneyEarnedTotal) + 
                         "), (M.spended:" + MoneyString(_moneySpentTotal) + 
                         "), (Kills:" + StatisticsManager.totalKills +
                         "), (Games:" + GamesPlayedTotal + ")");
        }

        public static void CoinsBought(int amount)
        {
            SendToGoogle("BuyСoins: " + MoneyString(amount) +
                         " (M.current:" + MoneyString(ItemsManager.money) + 
                         "), (M.earned:" + MoneyString(moneyEarnedTotal) + 
                         "), (M.spended:" + MoneyString(_moneySpentTotal) + 
                         "), (Kills:" + StatisticsManager.totalKills +
                         "), (Games:" + GamesPlayedTotal + ")");
        }
           
        public static void GameExit()
        {
            // Each pair reports the current session (S) against the lifetime total (T).
            SendToGoogle("Exit: (Games: S:"     + _gamesPlayedSession +  ", T:" + GamesPlayedTotal + 
                         "), (Kills: S:"        + _enemyKilledSession +  ", T:" + StatisticsManager.totalKills + 
                         "), (MnyEarn: S:"      + MoneyString(_moneyEarnedSession) +  ", T:" + MoneyString(moneyEarnedTotal) + 
                         "), (MnySpnd: S:"      + MoneyString(_moneySpentSession) + ", T:" + MoneyString(_moneySpentTotal) + 
                         "), )");
        }

        public static void OneGamePlayed()
        {
            // The total is saved at once, unlike the money totals, which wait for SaveMoneyData.
            GamesPlayedTotal++;
            _gamesPlayedSession++;

            Storage.SetInt("gmspld", GamesPlayedTotal);
        }

        private static void MoneySpent(int amount)
        {
            _moneySpentTotal += amount;
            _moneySpentSession += amount;
        }

        public static void MoneyEarned(int amount)
        {
            moneyEarnedTotal += amount;
            _moneyEarnedSession += amount;
        }


        public static void StatisticsWatched()
        {
            // The flag is set and stored before sending, so repeat calls in this run or later runs
            // return here without reporting again.
            if (_statisticsWatched)
                return;

            _statisticsWatched = true;
            Storage.SetInt("stwchd", 1);
            SendToGoogle("Statistics Watched");
        }

        public static void MoreGamesVisited()
        {
            if (_moregamesVisited)
                return;

            _moregamesVisited = true;
            Storage.SetInt("mgvstd", 1);
            SendToGoogle("More Games Visited");
        }

        public static void GamePageOpened(string from)
        {
            // Uses the same one-shot pattern, so only the first opening is reported and the from
            // value of later calls is never sent.
            if (_storelinkVisited)
                return;

            _storelinkVisited = true;
            Storage.SetInt("slvstd", 1);
            SendToGoogle("Clicked Rate the game from: " + from);
        }

        private static void SendToGoogle(string message)
        {
        }

        private static string MoneyString(int amount)
        {
            // Amounts above 10000 are shortened to whole thousands: 12345 / 1000f = 12.345,
            // floored to 12, gives "12K". Exactly 10000 stays "10000".
            return amount > 10000 ? Mathf.Floor(amount / 1000f) + "K" : amount.ToString();
        }

        private void SaveMoneyData()
        {
            // Called from the hooks set in Init; writes the in-memory totals over the stored ones.
            Storage.SetInt("mnernd", moneyEarnedTotal);
            Storage.SetInt("mnspnd", _moneySpentTotal);
        }

        public static void SendDeviceInfo()
        {
            SendToGoogle("Device: " + SystemInfo.deviceModel + " | OS: " + SystemInfo.operatingSystem);
        }
    }
}

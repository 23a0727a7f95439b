// Stand-in for the DeltaDNA SDK: the generic bases of its events (GameEvent<T>, Engagement<T>, Product<T>, Transaction<T>); the game's DeltaDNA folder derives the plain classes from them.
using System;
using System.Collections.Generic;

namespace DeltaDNA
{
    public class GameEvent<T> where T : GameEvent<T>
    {
        public string Name { get; private set; }

        internal readonly Params parameters = new Params();

        public GameEvent(string name)
        {
            Name = name;
        }

        public T AddParam(string key, object value)
        {
            parameters.AddParam(key, value);
            return (T)this;
        }

        internal Dictionary<string, object> AsDictionary()
        {
            return new Dictionary<string, object> { { "eventName", Name }, { "eventParams", parameters.AsDictionary() } };
        }
    }

    public class Engagement<T> where T : Engagement<T>
    {
        public string DecisionPoint { get; private set; }

        internal readonly Params parameters = new Params();

        public Engagement(string decisionPoint)
        {
            DecisionPoint = decisionPoint;
        }

        public T AddParam(string key, object value)
        {
            parameters.AddParam(key, value);
            return (T)this;
        }
    }

    // Goods and currencies received or spent, as a transaction's product list.
    public class Product<T> : Params where T : Product<T>
    {
        private readonly List<Dictionary<string, object>> items = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> virtualCurrencies = new List<Dictionary<string, object>>();

        public T SetRealCurrency(string type, int amount)
        {
            AddParam("realCurrency", new Dictionary<string, object> { { "realCurrencyType", type }, { "realCurrencyAmount", amount } });
            return (T)this;
        }

        public T AddVirtualCurrency(string name, string type, int amount)
        {
            virtualCurrencies.Add(new Dictionary<string, object> { { "virtualCurrency", new Dictionary<string, object> { { "virtualCurrencyName", name }, { "virtualCurrencyType", type }, { "virtualCurrencyAmount", amount } } } });
            AddParam("virtualCurrencies", virtualCurrencies);
            return (T)this;
        }

        public T AddItem(string name, string type, int amount)
        {
            items.Add(new Dictionary<string, object> { { "item", new Dictionary<string, object> { { "itemName", name }, { "itemType", type }, { "itemAmount", amount } } } });
            AddParam("items", items);
            return (T)this;
        }

        // A price in the currency's smallest unit (cents for USD, yen for JPY, fils for KWD).
        public static int ConvertCurrency(string code, decimal value)
        {
            int digits = 2;
            if (Array.IndexOf(NoMinorUnit, code) >= 0)
                digits = 0;
            else if (Array.IndexOf(ThreeDigitMinorUnit, code) >= 0)
                digits = 3;
            return (int)Math.Round(value * (decimal)Math.Pow(10, digits));
        }

        private static readonly string[] NoMinorUnit = { "BIF", "CLP", "DJF", "GNF", "ISK", "JPY", "KMF", "KRW", "PYG", "RWF", "UGX", "VND", "VUV", "XAF", "XOF", "XPF" };
        private static readonly string[] ThreeDigitMinorUnit = { "BHD", "IQD", "JOD", "KWD", "LYD", "OMR", "TND" };
    }

    public class Transaction<T> : GameEvent<T> where T : Transaction<T>
    {
        public Transaction(string name, string type, Params productsReceived, Params productsSpent) : base("transaction")
        {
            AddParam("transactionName", name);
            AddParam("transactionType", type);
            AddParam("productsReceived", productsReceived);
            AddParam("productsSpent", productsSpent);
        }
    }
}

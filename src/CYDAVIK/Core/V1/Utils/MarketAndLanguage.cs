/*
 * Picks the market and language at start-up. The market is USA when AppData reports USA and UK for
 * any other value, and the language is always en_US.
 */
using UnityEngine;
using Core.Localization.LinguaFranca.Runtime;
using CYDAVIK.Core.V1.AppData;

namespace CYDAVIK.Core.V1.Utils
{
    public static class MarketAndLanguage
    {
        public static void Initialize(out MarketLocation market, out Language language)
        {
            market = GetMarketLocation();
            language = GetLanguage();
        }

        private static MarketLocation GetMarketLocation()
        {
            return AppData.AppData.Market == MarketLocation.USA ? MarketLocation.USA : MarketLocation.UK;
        }

        private static Language GetLanguage()
        {
            return Language.en_US;
        }
    }
}

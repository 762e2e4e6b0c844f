namespace solvoVo
{
    // The 50BTC pool's balance, fetched asynchronously; PayOutWind.ShowBalance reads it
    public static class Global50BTC
    {
        public static object Root50BTCAsync;
        public static double ValueAsync;
    }
}

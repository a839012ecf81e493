namespace CallaFen
{
    public static class Balancer
    {
        /// <summary>
        /// Set when the game runs in the balance simulator.
        /// </summary>
        public static bool SIMULATOR;
    }
}

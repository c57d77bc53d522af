namespace Capillarity
{
    /// <summary>
    /// Defines the configuration of a given level.
    /// </summary>
    public class Level
    {
        /// <summary>
        /// Plain data holder with no checks; every value is zero until set.
        /// </summary>
        public int Number { get; set; }

        public float SplitChance { get; set; }
        public float TaperChance { get; set; }
        public float SpeedModifier { get; set; }
        public float DamageModifier { get; set; }

        public Level()
        {
        }
    }
}
